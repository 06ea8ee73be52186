using UnityEngine;

public static class ShareScript 
{	
	const string Address = "http://twitter.com/intent/tweet";
 	const string AppId = "YOUR_FACEBOOK_APP_ID";
 	const string ShareUrl = "http://www.facebook.com/dialog/feed";
	const string ShareUrlGplus = "https://plus.google.com/share";
 
 	/// <summary>
 	/// lang defaults to en and is escaped like the other fields.
 	/// </summary>
 	public static void Share (string text, string url, string related, string lang = "en")
 	{
	    Application.OpenURL(Address +
	        "?text=" 	+ WWW.EscapeURL(text) +
	        "&url=" 	+ WWW.EscapeURL(url) +
	        "&related="	+ WWW.EscapeURL(related) +
	        "&lang=" 	+ WWW.EscapeURL(lang));
	}
 	
  	public static void ShareFbApp (string link, string pictureLink, string name, string caption, string description, string redirectUri)
  	{
   	 // The parameter order matches the method arguments; only app_id skips escaping.
   	 Application.OpenURL(ShareUrl +
	        "?app_id=" 			+ AppId +
	        "&link=" 			+ WWW.EscapeURL(link) +
	        "&picture=" 		+ WWW.EscapeURL(pictureLink) +
	        "&name=" 			+ WWW.EscapeURL(name) +
	        "&caption=" 		+ WWW.EscapeURL(caption) +
	        "&description=" 	+ WWW.EscapeURL(description) +
	        "&redirect_uri=" 	+ WWW.EscapeURL(redirectUri));
  	}


	public static void ShareFb (string link)
	{
		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u="+WWW.EscapeURL(link));
	}

	public static void ShareGPlus (string link)
	{
		// The Google+ page receives only the escaped link as url.
		Application.OpenURL(ShareUrlGplus +
		                       "?url=" + WWW.EscapeURL(link));
	}
}
