/*
 * Binds an aura's PositionConstraint to a final product so the aura follows that product's
 * position.
 */
using UnityEngine;
using UnityEngine.Animations;
using DG.Tweening;

public class FinalProductAura : MonoBehaviour
{
    [SerializeField] private PositionConstraint constraint;

    public void Init(Transform finalProduct)
    {
        constraint.SetSource(0, new ConstraintSource() { sourceTransform = finalProduct, weight = 1});
        constraint.constraintActive = true;
    }
}
