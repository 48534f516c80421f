// Plain stand-in for the mini map asset: the object the map follows.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}
