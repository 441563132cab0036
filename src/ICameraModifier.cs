using UnityEngine;

// Something that moves a camera a little each frame after it is placed (a shake, an offset).
public interface ICameraModifier
{
	void Apply(Transform a_transform);
}
