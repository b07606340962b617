/*
 * Lets callers replace the text shown by an assigned UILabel.
 */
using UnityEngine;

public class HelpLabel : MonoBehaviour {
	public UILabel name;

    public void setName(string newName) {
        name.text = newName;
    }
}
