/*
 * Runs a shredder station: each frame it scrolls the conveyor texture and, while the day is
 * started, spins both blades. Incoming cubes are grouped into one scrap container per parameters
 * object, created on first arrival and listed in allCollectedScrapParameters in that order. An
 * unscaled timer chain presses the oldest container every scrapContainerDelay seconds, destroys
 * its cubes and sends the container along scrapPath, stopping when the list empties. queueIsEmpty
 * tells AddCollactableQueue whether it has to restart the chain.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Supyrb;

public class Shredder : MonoBehaviour
{
    [SerializeField] private List<Collider> walls;
    [SerializeField] private Transform bladeLeft;
    [SerializeField] private Transform bladeRight;
    [SerializeField] private Material conveyorMaterial;
    [SerializeField] private ScrapContainer scrapContainerPrefab;
    [SerializeField] private Transform scrapGenPoint;
    [SerializeField] private List<Transform> scrapPath;
    [SerializeField] private Transform pressTransform;
    [SerializeField] private float pressUpPos;
    [SerializeField] private float pressDownPos;
    [SerializeField] private ParticleSystem particles;
    public List<ScrapContainerParameters> allCollectedScrapParameters;
    private float scrapContainerDelay;
    private bool queueIsEmpty;
    [SerializeField] private CollactableCube coll;
    private Tween queueTimer;

    void Start()
    {
        // Overrides the serialized material; reading .material gives the tagged renderer its own
        // instance to scroll.
        conveyorMaterial = GameObject.FindGameObjectWithTag("conveyorMaterial").GetComponent<MeshRenderer>().material;
        
        allCollectedScrapParameters = new List<ScrapContainerParameters>();
        scrapContainerDelay = 2;
        queueIsEmpty = true;
    }

    void Update()
    {
        ConveyorAnim();

        if (DayManager.Instance.dayState == DayState.STARTED)
            BladesRotation();
    }

    public void Walls(bool on)
    {
        walls.ForEach(x => x.isTrigger = on);
    }

    void ConveyorAnim()
    {
        // Scrolls 0.4 UV units per second in negative x; at Time.time 5 the offset is -2.
        float offset = Time.time * -0.4f;
        conveyorMaterial.mainTextureOffset = new Vector2(offset, 0);
    }

    private void BladesRotation()
    {
        // Turns 90 degrees per second around local Y, about 1.5 degrees per frame at 60 fps.
        bladeLeft.Rotate(new Vector3(0, 90, 0) * Time.deltaTime, Space.Self);
        bladeRight.Rotate(new Vector3(0, 90, 0) * Time.deltaTime, Space.Self);
    }

    public void AddCollactableQueue(ICollectable collectable)
    {
        // Both branches find the container by the parameters' name and queue the cube, so the
        // collectable must be a CollactableCube for the cast to succeed.
        if (CheckExistingContainer(collectable))
        {
            var scrapContainer = GameObject.Find(collectable.Parameters.name);
            var cont = scrapContainer.GetComponent<ScrapContainer>();
            var cube = (CollactableCube)collectable;
            cont.cubiesQueue.Add(cube);
        } 
        else
        {
            scrapGenPoint.position = scrapPath[0].position;
            GenerateScrapContainer(collectable.Parameters);
            var scrapContainer = GameObject.Find(collectable.Parameters.name);
            var cont = scrapContainer.GetComponent<ScrapContainer>();
            var cube = (CollactableCube)collectable;
            cont.cubiesQueue.Add(cube);
        }

        // Starting a timer only when no chain is running keeps a single press cycle.
        if (queueIsEmpty)
            QueueTimer(scrapContainerDelay);
    }



    private bool CheckExistingContainer(ICollectable collectable)
    {
        return allCollectedScrapParameters.Contains(collectable.Parameters);
    }

    void GenerateScrapContainer(ScrapContainerParameters parameters)
    {
        var scrapContainer = Instantiate(scrapContainerPrefab, scrapGenPoint.position, scrapGenPoint.rotation);
        allCollectedScrapParameters.Add(parameters);
        scrapContainer.Parameters = parameters;
        scrapContainer.Construct();
        scrapContainer.WayPoints = scrapPath;
        scrapContainer.MoveOnWayPoints();
    }

    private void QueueTimer(float timer)
    {
        queueIsEmpty = false;
        // Tweens a local copy of timer down to 0 purely as a delay; SetUpdate(true) makes it
        // ignore Time.timeScale.
        queueTimer = DOTween.To(() => timer, x => timer = x, 0, timer).SetUpdate(true).OnComplete(() => OnTimerComplete());
    }

    void OnTimerComplete()
    {
        PressAnim();
        queueIsEmpty = allCollectedScrapParameters.Count == 0;
        if (!queueIsEmpty)
            QueueTimer(scrapContainerDelay);
    }

    private void PressAnim()
    {
        PlayParticles(true);
        // Presses the oldest entry and removes it at once, before the animation ends.
        var scrapContainer = GameObject.Find(allCollectedScrapParameters[0].name);
        var cont = scrapContainer.GetComponent<ScrapContainer>();
        allCollectedScrapParameters.RemoveAt(0);
        // The snapshot is taken now, so only cubes queued before this press are destroyed.
        var transformList = new List<Transform>();
        cont.cubiesQueue.ForEach(x => transformList.Add(x.transform));

        // Goes down in 0.15 s, then pulses and stops the particles. It rises in 0.3 s while the
        // cubes are destroyed and the container is sent along the path, and the container destroys
        // itself when Init's callback fires.
        pressTransform.DOMoveY(pressDownPos, 0.15f).OnComplete(() =>
        {
            Signals.Get<PressPulseSignal>().Dispatch(0.06f);
            PlayParticles(false);
            pressTransform.DOMoveY(pressUpPos, 0.3f);
            transformList.ForEach(x =>
            {
                x.parent = null;
                Destroy(x.gameObject);
            });
            cont.Init(cont.Parameters, scrapPath, () => Destroy(cont.gameObject));
        });
    }

    void PlayParticles(bool play)
    {
        if(play)
            particles.Play();
        else particles.Stop();
    }

    void OnDestroy()
    {
        // Stops a pending timer so OnTimerComplete cannot run after this object is destroyed.
        queueTimer.Kill();
    }
}
