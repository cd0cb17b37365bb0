/// <summary>
/// How a platform's movement carries over to a jump.
/// </summary>
public enum MovementTransferOnJump
{
    PermaTransfer
}
