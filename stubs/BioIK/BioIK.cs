// Stand-in for BioIK (asset-store package): no IK solver, only its joints. A BioIK component lists its segments (the
// objects below it with a BioJoint or BioSegment; Refresh, run in Awake when the list is empty, rebuilds it). Each
// joint's motions (X/Y/Z) clamp their target values to the limits when constrained, and in LateUpdate the current
// values move to the targets at once (MotionType.Instantaneous) and pose the joint:
// a rotation (degrees) or a translation (metres) about/along the motion axes from the pose it had when first moved.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BioIK
{
    public enum JointType { Rotational }

    public enum MotionType { Instantaneous }

    public class BioIK : MonoBehaviour
    {
        public List<BioSegment> Segments = new List<BioSegment>();
        public MotionType MotionType = MotionType.Instantaneous;
        public float MaximumVelocity = 90f;

        public void Refresh()
        {
            Segments.Clear();
            foreach (var t in GetComponentsInChildren<Transform>(true))
            {
                var joint = t.GetComponent<BioJoint>();
                var segment = t.GetComponent<BioSegment>();
                if (!joint && !segment) continue;
                if (!segment) segment = t.gameObject.AddComponent<BioSegment>();
                segment.Character = this;
                segment.Joint = joint;
                Segments.Add(segment);
            }
        }

        private void Awake()
        {
            if (Segments.Count == 0) Refresh();
        }

        private void LateUpdate()
        {
            var maxStep = MotionType == MotionType.Instantaneous ? double.PositiveInfinity : MaximumVelocity * (double)Time.deltaTime;
            foreach (var segment in Segments)
                if (segment && segment.Joint && segment.Joint.enabled) segment.Joint.Move(maxStep);
        }
    }

    public class BioSegment : MonoBehaviour
    {
        public BioIK Character;
        public BioJoint Joint;
    }

    public class BioJoint : MonoBehaviour
    {
        [Serializable]
        public class Motion
        {
            public bool Enabled;
            public bool Constrained = true;
            public double LowerLimit;
            public double UpperLimit;
            public Vector3 Axis;
            [SerializeField] private double m_TargetValue;
            [SerializeField] private double m_CurrentValue;

            public Motion() { }

            public Motion(Vector3 axis) { Axis = axis; }

            public double TargetValue
            {
                get => m_TargetValue;
                set => m_TargetValue = Constrained ? Math.Clamp(value, LowerLimit, Math.Max(LowerLimit, UpperLimit)) : value;
            }

            public double CurrentValue => m_CurrentValue;

            internal float Step(double maxStep)
            {
                if (!Enabled) return 0f;
                var delta = m_TargetValue - m_CurrentValue;
                m_CurrentValue = Math.Abs(delta) <= maxStep ? m_TargetValue : m_CurrentValue + Math.Sign(delta) * maxStep;
                return (float)m_CurrentValue;
            }
        }

        public JointType JointType = JointType.Rotational;
        public Motion X = new Motion(Vector3.right);
        public Motion Y = new Motion(Vector3.up);
        public Motion Z = new Motion(Vector3.forward);
        [SerializeField] private bool m_HasDefaultPose;
        [SerializeField] private Vector3 m_DefaultPosition;
        [SerializeField] private Quaternion m_DefaultRotation;

        internal void Move(double maxStep)
        {
            if (!X.Enabled && !Y.Enabled && !Z.Enabled) return;
            if (!m_HasDefaultPose)
            {
                m_DefaultPosition = transform.localPosition;
                m_DefaultRotation = transform.localRotation;
                m_HasDefaultPose = true;
            }
            float x = X.Step(maxStep), y = Y.Step(maxStep), z = Z.Step(maxStep);
            if (JointType == JointType.Rotational)
                transform.localRotation = m_DefaultRotation * Quaternion.AngleAxis(x, X.Axis) * Quaternion.AngleAxis(y, Y.Axis) * Quaternion.AngleAxis(z, Z.Axis);
            else
                transform.localPosition = m_DefaultPosition + m_DefaultRotation * (X.Axis * x + Y.Axis * y + Z.Axis * z);
        }
    }
}
