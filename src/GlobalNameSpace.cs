/// <summary>
/// Names the four bottom menus. BottomButtonController adds Window to a value's name to pick the
/// prefab it opens.
/// </summary>
public class GlobalNameSpace {
	public enum SelectedMenu {
		GetItem,
		Dictionary,
		Comeback,
		Setting
	}
}
