/*
 * Before the module's own Start runs, links its CustomBaseInput to the scene's MousePosConverter
 * and installs it as the input override.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CustomBaseInput))]

public class CustomInputSystem : StandaloneInputModule
{
	protected override void Start()
	{
		CustomBaseInput _cbi = GetComponent<CustomBaseInput>();
		_cbi.mousePosConverter = FindObjectOfType<MousePosConverter>();
		inputOverride = _cbi;
		base.Start();
	}
}
