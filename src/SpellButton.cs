/*
 * Binds its Button and Text from its own children, then keeps the label in step with its slot's
 * spell through the model's SpellUsageUpdated event. A click on a filled slot records the spell in
 * the model's usage list and count, notifies listeners, then requests the spell's action; an empty
 * slot does nothing.
 */
using App.Data;
using UnityEngine.UI;

/// <summary>
/// A button that casts the spell of its slot.
/// </summary>
public class SpellButton:ActiveComponent
{
	[SceneBind]
	Button _button;

	[SceneBind]
	Text _label;

	SpellSlot _slot;

	protected override void OnInit()
	{
		SceneBindContainer.BindObjects(this, transform);
		_button.onClick.AddListener(OnClick);
		_model.SpellUsageUpdated.AddListener(OnUpdated);
	}

	public void SetSlot(SpellSlot slot)
	{
		_slot = slot;
		OnUpdated();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void EnableButton()
	{
		_button.interactable = true;
	}

	public void DisableButton()
	{
		_button.interactable = false;
	}

	public void OnUpdated()
	{
		_label.text = _slot.Spell == null ? "" : _slot.Spell.Id;
	}

	void OnClick()
	{
		var spell = _slot.Spell;
		if (spell == null) return;
		_model.SpellUsages.Add(spell);
		_model.SpellUsagesCount++;
		_model.OnSpellUsageUpdated();
		_model.OnSpellActionRequested.Invoke(spell);
	}
}
