/// <summary>
/// The level camera's follow of the golem: a FollowTransform under the name CameraManager hands
/// out. Disabled when the level ends or the golem dies, so the camera stops where it is.
/// </summary>
public class CameraFollow : FollowTransform
{
}
