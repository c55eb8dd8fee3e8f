/*
 * Shows pop-up messages one at a time through an animator trigger, queuing any that arrive while
 * one is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MessagesManager : MonoBehaviour
{

	public static MessagesManager instance;
	public List<string> messageList = new List<string>();
	public Image uiIcon;
	public Text uiMessage;
	public Animator animator;

	/// <summary>
	/// Index of the last queued message shown; starting at -1 makes the first queued message index
	/// 0.
	/// </summary>
	int currentIndex = -1;

	private bool isRunning;
	void Awake ()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}
	}

	public void Message(string message)
	{
		if(isRunning == true)
		{
			messageList.Add(message);
		}
		else
		{
			ShowMessage(message);
		}
	}

	void ShowMessage(string message)
	{
		AudioManager.instance.PlayWinNot2();
		isRunning = true;
		MessagesManager.instance.uiMessage.text = message;
		animator.SetTrigger("ShowMessage");
	}

	void Finish()
	{
		isRunning = false;

		// With two messages queued and currentIndex -1, Finish shows index 0; the next Finish
		// shows index 1.
		if(messageList.Count > 0 && messageList.Count > currentIndex + 1)
		{
			currentIndex ++;
			ShowMessage(messageList[currentIndex]);
		}
	}
}
