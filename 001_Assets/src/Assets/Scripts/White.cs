using UnityEngine;

// めだまお化け用メーターの白い板
public class White : MonoBehaviour
{
}
