/// <summary>
/// One source of player input. Each action reads above 0 while it is triggered.
/// </summary>
public abstract class InputGetter {

	// Called once a frame before the actions are read.
	public abstract void UpdateInput();

	public abstract float GetAction(string anAction);

	// Nothing calls it; TouchInputGetter overrides it.
	public virtual void Reset() {
	}
}
