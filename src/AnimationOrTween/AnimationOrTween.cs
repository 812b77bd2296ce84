using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Trigger condition.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Unity stores enums as ints, so inserting a member shifts the saved values.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// Direction describes whether the animation should play in reverse or not.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the direction and 0 means toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// If enabled, these flags will affect how the panel or any other element dependent on it will be affected.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Saved as these numbers, so keep them fixed.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Same as above, except you can only specify On Forward / On Reverse. It's not possible to have said event
	/// disable the referenced object outright.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction, with -1 for reverse and 1 for forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
