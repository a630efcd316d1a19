// Stand-in for the outside camera-shake package EZCameraShake (see README.md), written from its
// callers: CameraShaker.Instance and ShakeOnce. Each shake rises over its fade-in, falls to nothing
// over its fade-out, and moves and turns the camera this component sits on while it lasts.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        readonly float magnitude, roughness, fadeIn, fadeOut;
        float age;

        internal CameraShakeInstance(float magnitude, float roughness, float fadeIn, float fadeOut)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
            this.fadeIn = fadeIn;
            this.fadeOut = fadeOut;
        }

        internal bool Finished => age >= fadeIn + fadeOut;

        float Strength => age < fadeIn ? age / fadeIn : Mathf.Clamp01(1f - (age - fadeIn) / fadeOut);

        internal Vector3 Tick(float deltaTime)
        {
            age += deltaTime;
            float phase = age * roughness;
            return new Vector3(Mathf.Sin(phase * 1.3f), Mathf.Sin(phase * 1.7f + 1f), Mathf.Sin(phase * 2.3f + 2f)) * magnitude * Strength;
        }
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 restPosition;
        Quaternion restRotation;

        void Awake() => Instance = this;

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (shakes.Count == 0)
            {
                restPosition = transform.localPosition;
                restRotation = transform.localRotation;
            }
            var shake = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime);
            shakes.Add(shake);
            return shake;
        }

        void Update()
        {
            if (shakes.Count == 0) return;
            Vector3 offset = Vector3.zero;
            foreach (CameraShakeInstance shake in shakes) offset += shake.Tick(Time.deltaTime);
            shakes.RemoveAll(s => s.Finished);
            transform.localPosition = restPosition + offset * 0.1f;
            transform.localRotation = restRotation * Quaternion.Euler(offset);
        }
    }
}
