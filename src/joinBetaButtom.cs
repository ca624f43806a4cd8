using UnityEngine;
using UnityEngine.Events;
using System;

using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.UI;

using System.Linq;

public class joinBetaButtom : MoWButton {

	public Text email;
	public GameObject disableButton;
	public GameObject thisPanel;
    public GameObject correct;
    private Image disableButton2;
	public static string pathFile;




    void Awake()
	{
		// Static, so WriteMail and other instances share the path set by the last Awake.
		pathFile = Application.persistentDataPath + "/Master of Wills/mails";
		disableButton2 = GetComponent<Image> ();

		//Protect me from null path
		if (!Directory.Exists (pathFile)) {
			//Create path
			DirectoryInfo path = Directory.CreateDirectory(pathFile);
			Debug.Log ("Path created");
		} else {
			Debug.Log ("Path already exists");
		}
		Debug.Log ( pathFile);
		//Create the file
		if (!File.Exists (pathFile+"\\mails.txt")) {
			Debug.Log ("File Created: mails.txt");
			using (StreamWriter writer = new StreamWriter(pathFile+"\\mails.txt"))
			{
			}
		}

	}
	//Override ButtonPressed we are going 
	//to join the beta
	public override void ButtonPressed()
	{
		//When we press the joinbetabutton we dont 
		//have to keep the panel 
		if (emailIsValid (email.text)) {
			thisPanel.SetActive (false);
			WriteMail (email.text);
			correct.SetActive (true);
		}

	}

	//We need to fliter the buttom
	//so we can know if the mail is valid
	//or no
	void Update () 
	{
		if (emailIsValid (email.text)) {
			this.enabled = true;
			disableButton.SetActive (false);
			disableButton2.color = new Color (1f,1f,1f, 1f);
		}
		else{
			this.enabled = false;	
			disableButton.SetActive (true);
			disableButton2.color = new Color (0.5f,0.5f,0.5f, 1f);
		}
	}
	//Email validator
	public static bool emailIsValid(string email)
	{
		string expression = "\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
		if (System.Text.RegularExpressions.Regex.IsMatch(email, expression))
		{
			if (Regex.Replace(email, expression, string.Empty).Length == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	public void WriteMail(string _email)
	{
		string email = _email;
		Debug.Log ( Application.persistentDataPath);
		// Opened in append mode; each address is written on its own line.
		using (System.IO.StreamWriter file = 
		       new System.IO.StreamWriter(pathFile+"\\mails.txt", true))
		{
			file.WriteLine(email);
		}
	}
}
