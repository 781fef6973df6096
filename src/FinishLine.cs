/*
 * An empty component; Slug spots the finish by a collider's object name, not by this type.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {

}
