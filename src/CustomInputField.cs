/*
 * Turns a Unity InputField into a one-line command prompt. Typed letters are uppercased, and Enter
 * submits the text for matching and then clears the field. Focus is forced back every frame, and
 * submitting "STS" turns the assigned Text green.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomInputField : MonoBehaviour
{

	private InputField inputField;
	public Text stsText;

	// Use this for initialization
	void Start ()
	{
		inputField = GetComponent<InputField>();
		inputField.lineType = InputField.LineType.MultiLineNewline;
		inputField.onValidateInput += delegate (string input, int charIndex, char addedChar) { return InputValidate(input, charIndex, addedChar); };
		inputField.Select();
		inputField.ActivateInputField();
	}

	private void LateUpdate()
	{
		// Re-activating the field every frame keeps keyboard focus on it even after clicks
		// elsewhere.
		inputField.ActivateInputField();
	}

	char InputValidate(string currentText, int currentIndex, char addedCharToValidate)
	{
		char retCharOut;

		if (addedCharToValidate == '\n')
		{
			CheckRegionInputName(currentText);
			inputField.text = "";

			// '\0' tells the InputField to reject the character, so Enter submits without
			// inserting a line break.
			return '\0';
		}
		else
		{
			if (char.IsLetter(addedCharToValidate))
			{
				retCharOut = char.ToUpper(addedCharToValidate);
			}
			else
			{
				retCharOut = addedCharToValidate;
			}
		}

		return retCharOut;

	}

	private void CheckRegionInputName(string _txt)
	{
		Debug.Log(_txt + "   region code input");

		switch (_txt)
		{
			case ("STS"):
				{
					stsText.color = Color.green;
					Debug.Log("STORM THE STRATOSPHERE got selected, run command");
					break;
				}
			default:
				{
					break;
				}
		}
	}

}
