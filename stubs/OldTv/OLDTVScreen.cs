// Stand-in for the old-TV camera effect's OLDTVScreen component: the game only holds a reference to it; draws nothing.
using UnityEngine;

public class OLDTVScreen : MonoBehaviour
{
}
