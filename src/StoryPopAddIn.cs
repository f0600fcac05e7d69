/// <summary>
/// A pop-up that takes three string parameters and then shows itself. The three names match the
/// param fields of StoryScriptData rows.
/// </summary>
public interface StoryPopAddIn {
	string param1 { get; set; }
	string param2 { get; set; }
	string param3 { get; set; }
	void Show();
}
