/*
 * Copies a named input-settings button onto the sibling ButtonHandler, setting its down and up
 * states as the button is pressed and released.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof (ButtonHandler))]
public class ButtonFake : MonoBehaviour
{
	public string buttonName;
	private ButtonHandler buttonHandler;

	// Use this for initialization
	private void Start ()
	{
		// Unity throws when the button name is not in the input settings, so the component
		// disables itself and Update never polls it.
		try
		{
			Input.GetButtonDown(this.buttonName);
		}
		catch (Exception)
		{
			this.enabled = false;
			Debug.LogWarning("ButtonName '" + this.buttonName + "' should exist in input Settings");
		}
		this.buttonHandler = this.GetComponent<ButtonHandler>();
	}

	// Update is called once per frame
	private void Update ()
	{
		if (Input.GetButtonDown(this.buttonName))
			this.buttonHandler.SetDownState();
		if (!Input.GetButtonUp(this.buttonName))
			return;
		this.buttonHandler.SetUpState();
	}
}
