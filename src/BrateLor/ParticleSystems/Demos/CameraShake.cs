/*
 * Option sets for camera shake: which transform part shakes, amplitude over distance, and the
 * amplitude fade shape.
 */
using UnityEngine;

namespace BrateLor.ParticleSystems.Demos
{
    public enum CameraShakeTarget
    {
        Position,
        Rotation
    }
    public enum CameraShakeAmplitudeOverDistanceCurve
    {
        Constant,
        LinearFadeIn,
        LinearFadeOut
    }
    public enum CameraShakeAmplitudeCurve
    {
        Constant,
        FadeInOut25,
        FadeInOut50,
        FadeInOut75
    }
}
