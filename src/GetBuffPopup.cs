/*
 * An empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetBuffPopup : MonoBehaviour
{
    
}
