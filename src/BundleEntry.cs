/// <summary>
/// One asset bundle a scene needs: the group it belongs to ("Shared", "Levels") and its name.
/// </summary>
public class BundleEntry
{
	public string group;
	public string name;

	public BundleEntry(string aGroup, string aName) {
		group = aGroup;
		name = aName;
	}
}
