/*
 * Declares concrete serializable UnityEvent subclasses for common argument types, so such events
 * can be shown and wired in the Inspector.
 */
using UnityEngine.Events;

[System.Serializable]
public class FloatEvent : UnityEvent<float> { }
[System.Serializable]
public class IntEvent : UnityEvent<int> { }
[System.Serializable]
public class BoolEvent : UnityEvent<bool> { }
[System.Serializable]
public class DoubleEvent : UnityEvent<double> { }
[System.Serializable]
public class StringEvent : UnityEvent<string> { }

[System.Serializable]
public class TransformEvent : UnityEvent<UnityEngine.Transform> { }
[System.Serializable]
public class GameObjectEvent : UnityEvent<UnityEngine.GameObject> { }
