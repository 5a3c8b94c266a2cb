// Stand-in for Unity's UnityEngine.Animations constraints, written for this project (plays Unity's part on .NET).
using System.Collections.Generic;

namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    public class PositionConstraint : MonoBehaviour
    {
        private List<ConstraintSource> sources = new List<ConstraintSource>();
        public bool constraintActive { get; set; }

        public void SetSource(int index, ConstraintSource source)
        {
            while (sources.Count <= index)
            {
                sources.Add(default);
            }
            sources[index] = source;
        }

        private void LateUpdate()
        {
            // Follows only source 0, ignoring weights; Unity blends every source by its weight.
            if (constraintActive && sources.Count > 0 && sources[0].sourceTransform)
            {
                transform.position = sources[0].sourceTransform.position;
            }
        }
    }
}
