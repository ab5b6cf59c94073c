/*
 * On Android, every frame while the on-screen keyboard is visible, strips UTF-16 surrogate
 * characters (which most emoji use) from the InputField on the same object.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class UIFilterEmojiComponent : MonoBehaviour {
    InputField InputField;
    string strText;
    private void Start() {
        // Start must run before Update, which reads this field.
        InputField = this.GetComponent<InputField>();
    }

    private void Update() {
        if (Application.platform != RuntimePlatform.Android)
            return;
        if (TouchScreenKeyboard.visible) {
            strText = InputField.text;
            InputField.text = Regex.Replace(strText, @"\p{Cs}", "");
        }
    }
}
