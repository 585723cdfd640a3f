/*
 * Defines a component with no behaviour of its own.
 */
using UnityEngine;

public class SetQualityDynamically : MonoBehaviour 
{
}
