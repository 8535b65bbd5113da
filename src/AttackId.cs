/*
 * Holds a serialized name for an attack that other code can read but not set.
 */
using UnityEngine;

public class AttackId : MonoBehaviour {

    [SerializeField]
    private string _name;

    public string Name {
        get
        {
            return _name;
        }
        private set
        {
            _name = value;
        }
    }
}
