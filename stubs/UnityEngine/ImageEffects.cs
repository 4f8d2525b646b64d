// Stand-in for the Unity engine: the two camera image effects the game turns off, as plain components.
using UnityEngine;

public class Vortex : MonoBehaviour {}

public class SepiaToneEffect : MonoBehaviour {}
