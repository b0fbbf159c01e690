using UnityEngine;

/// <summary>
/// A text shown a page at a time in the TextMesh of its "TextBox" child. Once activated, each Shoot
/// press turns to the next page; after the last one it stops reading Shoot and its listeners get
/// "OnTextDone".
/// </summary>
public class TextBoxManager : DispatchBehaviour {

	public string[] texts;

	private GameObject textBox;
	private TextMesh textMesh;
	private int currentText;

	void Awake () {
		textBox = transform.Find("TextBox").gameObject;
		textMesh = textBox.GetComponent<TextMesh>();
		enabled = false;
		Hide();
	}

	void Update () {
		if(Input.GetButtonDown("Shoot")){
			currentText++;
			if(currentText < texts.Length){
				textMesh.text = texts[currentText];
			}else{
				enabled = false;
				DispatchMessage("OnTextDone", null);
			}
		}
	}

	public void Show () {
		textBox.active = true;
		textMesh.text = texts[currentText];
	}

	public void Hide () {
		textBox.active = false;
	}

	/// <summary>
	/// Back to the first page for the next Show.
	/// </summary>
	public void Reset () {
		currentText = 0;
	}

	/// <summary>
	/// Enabled from the next frame on, so the press that opened the text does not turn its page.
	/// </summary>
	public void OnActivated () {
		enabled = true;
	}
}
