// Stand-in for the old-TV camera effect's OLDTVTube component: holds the reflex texture the game sets; draws nothing.
using UnityEngine;

public class OLDTVTube : MonoBehaviour
{
	public Texture reflex;
}
