// Stand-in for the Standard Assets' AutoMoveAndRotate (UnityStandardAssets.Utility): turns its object
// by rotateDegreesPerSecond.value degrees a second.
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3andSpace rotateDegreesPerSecond = new Vector3andSpace();

        void Update()
        {
            transform.Rotate(rotateDegreesPerSecond.value * Time.deltaTime, rotateDegreesPerSecond.space);
        }

        [Serializable]
        public class Vector3andSpace
        {
            public Vector3 value;
            public Space space = Space.Self;
        }
    }
}
