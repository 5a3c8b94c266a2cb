/*
 * Shows one upgrade row: a price label, an icon and a row of tiles cloned from a template,
 * coloured by how many upgrades are done. Init builds the tiles and, when an upgrade is possible,
 * starts looping tweens that also enable the button once the first punch ends. A click listener
 * added on enable plays a sound, raises OnUpgrade and then removes all listeners, so the button
 * answers one click per enable. InitDelayed runs the same Init 0.1 seconds later, and the delay is
 * tied to this GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UpgradeElementUI : MonoBehaviour
{
    [SerializeField] private RectTransform tileContainer;
    [SerializeField] private GameObject tileTemplate;
    [SerializeField] public Button btnUpgrade;
    [SerializeField] private Text txtMoney;
    [SerializeField] private Image imgIcon;
    [SerializeField] private Image imgMoney;
    [Space]
    [SerializeField] private Image[] imgFrames;
    [SerializeField] private Color[] colorsActive;
    [SerializeField] private Color[] colorsInctive;

    // ++++++++++++++++++++++++++++++++++++++++++++++++++++++

    private int upgradeIndex;

    public Text priceLabel => txtMoney;
    public Image imgNextVehicle => imgIcon;
    public RectTransform rectNextVehicle => imgIcon.rectTransform;

    private bool canUpgrade;
    public Action OnUpgrade;

    // ++++++++++++++++++++++++++++++++++++++++++++++++++++++

    private void OnEnable()
    {
        btnUpgrade.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(SoundType.Upgrade);

            OnUpgrade?.Invoke();

            ClearListeners();
        });
    }

    private void OnDisable()
    {
        ClearListeners();
    }

    public void Init(bool canUpgrade, bool lastUpgrade, int totalCount, int upgradeCount, string price, Sprite upgradeIcon)
    {
        this.canUpgrade = canUpgrade;

        // The button stays disabled until the looping punch first completes, about one second
        // after Init. When no upgrade is possible, nothing here enables it.
        btnUpgrade.interactable = false;

        if (canUpgrade)
        {
            if (!lastUpgrade)
            {
                // The price must hold an integer string, since Convert.ToInt32 throws
                // FormatException otherwise. A price of "0150" would show as "150".
                txtMoney.text = Convert.ToInt32(price).ToString();
            }   
            else
            {
                txtMoney.text = "MAX";

                txtMoney.rectTransform.anchoredPosition = new Vector2(-40, 0);

                imgMoney.gameObject.SetActive(false);
            }
        }
        else
        {
            txtMoney.text = "";

            imgMoney.gameObject.SetActive(false);
        }

        imgIcon.sprite = upgradeIcon;

        // Each call clones totalCount new tiles under the container and stores tile i in
        // imgFrames[i].
        for (byte i = 0; i < totalCount; i++)
        {
            var tile = Instantiate(tileTemplate, tileContainer);

            imgFrames[i] = tile.transform.GetComponent<Image>();

            tile.SetActive(true);
        }

        // An upgradeCount of -1 gives every tile in the container the inactive colour and returns
        // before the active-colour pass.
        if (upgradeCount == -1)
        {
            for (byte i = 0; i < tileContainer.childCount; i++)
            {
                imgFrames[i].color = colorsInctive[0];
            }

            if (canUpgrade)
            {
                DOTween.Sequence()
                   .Append(btnUpgrade.transform
                                .DOPunchRotation(new Vector3(1, 0, 0), 1, 0, 0)
                                .OnComplete(() => btnUpgrade.interactable = true))
                   .SetLoops(-1)
                   .SetLink(gameObject);

                imgMoney.rectTransform.DOAnchorPosY(-70, .5f)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine)
                    .SetLink(gameObject);
            }

            return;
        }

        for (byte i = 0; i < upgradeCount; i++)
        {
            imgFrames[i].color = colorsActive[0];
        }

        // Example: totalCount 5 and upgradeCount 2 give tiles 0 and 1 the active colour and tile 2
        // the inactive colour, and leave tiles 3 and 4 as cloned. When upgradeCount equals
        // totalCount, no tile is marked and no tween starts.
        if (upgradeCount < totalCount && canUpgrade)
        {
            // The loop runs once, for index upgradeCount only.
            for (byte i = (byte)upgradeCount; i < upgradeCount + 1; i++)
            {
                imgFrames[i].color = colorsInctive[0];
            }

            DOTween.Sequence()
                .Append(btnUpgrade.transform
                             .DOPunchRotation(new Vector3(1, 0, 0), 1, 0, 0)
                             .OnComplete(() => btnUpgrade.interactable = true))
                .SetLoops(-1)
                .SetLink(gameObject);

            imgMoney.rectTransform.DOAnchorPosY(-70, .5f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.InOutSine)
                .SetLink(gameObject);
        }
    }

    public void InitDelayed(bool canUpgrade, bool lastUpgrade, int totalCount, int upgradeCount, string price, Sprite upgradeIcon)
    {
        DOVirtual.DelayedCall(.1f, () => 
        {
            Init(canUpgrade, lastUpgrade, totalCount, upgradeCount, price, upgradeIcon);
        })
        .SetLink(gameObject);
    }

    public void ClearListeners()
    {
        btnUpgrade.onClick.RemoveAllListeners();
    }

    private void AnimateTile()
    {
        // Only the first tile whose GameObject is active is checked. It gets the active colour
        // unless it already has it, and the loop ends there either way.
        for (byte i = 0; i < imgFrames.Length; i++)
        {
            var tile = imgFrames[i];

            if (!tile.gameObject.activeSelf)
            {
                continue;
            }

            if (tile.color == colorsActive[0])
            {
                break;
            }

            tile.color = colorsActive[0];

            break;
        }
    }

    private void AnimateIcon()
    {
        float animationDuration = .25f;

        var seq = DOTween.Sequence()
            .Append(imgIcon.transform.DOScale(1.2f, animationDuration))
                .Join(imgIcon.transform.DOLocalRotate(new Vector3(0, 0, -30), animationDuration * .5f))
                    .Append(imgIcon.transform.DOLocalRotate(new Vector3(0, 0, 30), animationDuration))
                        .Append(imgIcon.transform.DOLocalRotate(Vector3.zero, animationDuration * .5f))
                            .Join(imgIcon.transform.DOScale(Vector3.one, animationDuration))
            .SetLink(gameObject);

        // The sequence lasts 0.75 seconds: 0.25 to scale, 0.25 to swing and 0.25 to settle. It is
        // killed with complete set to true at 0.375 seconds, which jumps the icon straight to
        // scale 1 and zero rotation.
        DOVirtual.DelayedCall(animationDuration * 1.5f, () => seq.Kill(true));
    }
}
