// A camera that camera modifiers (shakes, offsets) can be added to and removed from.
public interface IModifiableCamera
{
}
