/// <summary>
/// Abstract collectable that adds a display identifier and a power-up kind taken from Type.
/// </summary>
public abstract class PowerUp : AbstractCollectable {
	
	#region Public Variable

	public string DisplayID;
	public enum Type {speedIncrease,speedDecrease,invincibility,magnet,armor,shrink};

    public PowerUp.Type pType;
	#endregion
}
