// Stand-in for the Standard Assets image effects MotionBlur and GlowEffect: plain components that the
// game switches on and off on its main camera. Nothing is drawn.
using UnityEngine;

public class MotionBlur : MonoBehaviour { }

public class GlowEffect : MonoBehaviour { }
