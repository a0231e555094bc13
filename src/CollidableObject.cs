using UnityEngine;

public class CollidableObject : MonoBehaviour
{
	public float BasicBoundingSize; // This number is a scalar that will be multiplied by the scale of the object to get the size of its bounding box

	//================================================================================================
	//	GetLocalPosition()
	//	Can be overridden by collidable objects that should report a position other than
	//	the object's own local position.

	public virtual Vector3 GetLocalPosition()
	{
		return transform.localPosition;
	}

	public virtual void SetLocalPosition(Vector3 NewPosition)
	{
		transform.localPosition = NewPosition;
	}

	//================================================================================================
	//	GetBasicBoundingSize()
	//	The simplest collision detection is to create an imaginary bounding box around the object.
	//	Collisions will be detected for boxes that overlap.  It returns a single float representing
	//	the size of half of the box, since the box is always centered at the object's position.

	//================================================================================================
	public float GetBasicBoundingSize()
	{
		// Only x scale is used, so the box stays square even when the object is scaled unevenly.
		return transform.localScale.x * BasicBoundingSize;
	}

	//================================================================================================
	//	CheckBasicOverlap()
	//	Compare the bounding sizes of two objects, if they overlap return true
	
	public bool CheckBasicOverlap(Vector3 OtherPosition, float OtherBasicBoundingSize)
	{
		float MyBoundingSize = GetBasicBoundingSize();
		Vector3 Distance = transform.position - OtherPosition;

		// If either the x or the y is large enough, there is no possibility of a collision.
		
		if (Mathf.Abs(Distance.x) > MyBoundingSize + OtherBasicBoundingSize || Mathf.Abs(Distance.y) > MyBoundingSize + OtherBasicBoundingSize)
		{
			return false;
		}
		return true;
	}

	//================================================================================================
	//	ComputeZDepthPosition()
	//	Computes a z depth from the y position so that objects lower on the screen
	//	are drawn in front of objects higher up.

	//================================================================================================
	public virtual Vector3 ComputeZDepthPosition(Vector3 OriginalPosition)
	{
		return new Vector3(OriginalPosition.x, OriginalPosition.y, ComputeZDepthFromY(OriginalPosition.y));
	}

	public float ComputeZDepthFromY(float Y)
	{
		// For example, Y=100 with collider center y 0 on a screen 600 high gives 100/1200 ≈ 0.083.
		return (Y + GetComponent<Collider>().bounds.center.y ) / (2*LevelManager.GetScreenHeight());
	}
	//================================================================================================
	//	PositionInsidePlayspace()
	//	Used when we have a new position and we want to make sure we don't move outside our screen

	//================================================================================================
	public Vector3 PositionInsidePlayspace(Vector3 PositionToTest)
	{
		float ScreenHeight = LevelManager.GetScreenHeight();

		return new Vector3(Mathf.Clamp(PositionToTest.x, 0, LevelManager.GetLevelWidthInPixels()),
		                   Mathf.Clamp(PositionToTest.y, -ScreenHeight, ScreenHeight),
		                   PositionToTest.z);
	}

	public virtual void Destroy(GameObject ObjectInst)
	{
		// Check to make sure it's me calling destroy, not the player or anything else
		
		if (ObjectInst == gameObject)
		{
			LevelManager.RemoveCollidableObject(this);
		}
		UnityEngine.Object.Destroy(ObjectInst);
    }
}
