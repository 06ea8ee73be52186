/*
 * Opens the on-screen keyboard when the object starts, prefilled with text, and copies the typed
 * text back once input is done.
 */
using UnityEngine;

public class TastieraShowTest : MonoBehaviour {
    public  string inputURL = "http://www.unity3d.com";
    TouchScreenKeyboard keyboard;
    public string text = string.Empty;
	
void  Start (){
    keyboard = TouchScreenKeyboard.Open( text, TouchScreenKeyboardType.Default);
}

void  Update (){
   if(keyboard!=null && keyboard.done)text = keyboard.text;
}
   
}
