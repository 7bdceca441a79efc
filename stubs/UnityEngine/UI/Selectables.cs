// Stand-in of the Unity engine: the UI controls (Button, Toggle, ToggleGroup, InputField); they hold their values and
// fire their events when code sets them, as Unity's do.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleGroup m_Group;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.m_Toggles.Remove(this);
				m_Group = value;
				if (m_Group != null && !m_Group.m_Toggles.Contains(this)) m_Group.m_Toggles.Add(this);
			}
		}

		// as Unity's: turning one on in a group turns the others off; the last one on stays on unless the group allows none
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled)
				{
					if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
					{
						m_IsOn = true;
						m_Group.NotifyToggleOn(this);
					}
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[NonSerialized] internal readonly List<Toggle> m_Toggles = new List<Toggle>();
		bool m_AllowSwitchOff;

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

		public bool AnyTogglesOn() { return m_Toggles.Find(t => t && t.isOn) != null; }

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle _t in m_Toggles.ToArray())
				if (_t != toggle && _t) _t.isOn = false;
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		string m_Text = "";
		Graphic m_Placeholder;
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }

		// setting the text from code fires onValueChanged, as Unity's does
		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (m_Text == value) return;
				m_Text = value;
				onValueChanged.Invoke(m_Text);
			}
		}
	}
}
