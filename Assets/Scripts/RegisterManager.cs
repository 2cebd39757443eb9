/*
 * Drives the first-run register scene as a small state machine over panels. Each step moves the
 * current panel to y 480 and the next panel to the origin, usually inside a load effect. From
 * TRANSFER the player either enters transfer details or, lacking them, watches the scrolling
 * description, then the talk, and then reaches name creation. Touch, press and release on the
 * blocker are routed by the current mode, so the mode decides which panel reacts.
 */
using UnityEngine;
using System.Collections;

public class RegisterManager : MonoBehaviour
{
	public enum RegisterMode
	{
		TRANSFER = 0,
		DESCRIPTION,
		TALK,
		CREATE_NAME,
		TRANSFER_INPUT
	}

	public GameObject description_obj = null;
	public GameObject talk_obj = null;
	public GameObject create_name_obj = null;
	public GameObject transfer_obj = null;
	public GameObject transfer_input_obj = null;
	public GameObject touch_blocker = null;
	public GameObject touch_screen = null;

	/// <summary>
	/// Current step; it is set to TRANSFER only after Start has finished waiting.
	/// </summary>
	private RegisterMode _mode;

	private IEnumerator Start()
	{
		while (GameController.is_ready == false)
		{
			yield return new WaitForEndOfFrame();
		}

		BackGroundManager.instance.change(BackGroundManager.BgType.ColorBg, Color.grey, true);

		// Opening data must be loaded here, before the description and talk panels read it.
		OpeningData.init();

		touch_blocker.SetActive(false);

		LoadEffectManager.instance.release(null);

		_mode = RegisterMode.TRANSFER;
	}

	private void touchBlocker()
	{
		if (_mode == RegisterMode.DESCRIPTION)
		{
			// Touches during the scroll are ignored; only after the scroll has ended does a touch
			// move on to the talk.
			if (description_obj.GetComponent<RegisterDescriptionManager>().isEnd)
			{
				description_obj.transform.position = new Vector3(0f, 480f, 0f);
				talk_obj.transform.position = new Vector3(0f, 0f, 0f);
				description_obj.GetComponent<RegisterDescriptionManager>().deleteText();
				talk_obj.GetComponent<TalkPartManager>().TalkStart(TalkEnd);
				_mode = RegisterMode.TALK;
			}
		}
		else if (_mode == RegisterMode.TALK)
		{
			talk_obj.GetComponent<TalkPartManager>().forwardSenario();
		}
	}

	/// <summary>
	/// Holding speeds up the scroll and releasing restores normal speed, but both act only while
	/// the scroll is still running.
	/// </summary>
	private void pressBlocker()
	{
		if (_mode == RegisterMode.DESCRIPTION)
		{
			RegisterDescriptionManager description = description_obj.GetComponent<RegisterDescriptionManager>();
			if (description.isEnd == false)
			{
				description.pressMove();
			}
		}
	}

	private void releaseBlocker()
	{
		if (_mode == RegisterMode.DESCRIPTION)
		{
			RegisterDescriptionManager description = description_obj.GetComponent<RegisterDescriptionManager>();
			if (description.isEnd == false)
			{
				description.releaseMove();
			}
		}
	}

	private void TalkEnd()
	{
		touch_blocker.gameObject.SetActive(false);

		// Panels are swapped in the load effect's callback, before the effect is released.
		LoadEffectManager.instance.create(() => {
			talk_obj.transform.position = new Vector3(0f, 480f, 0f);
			create_name_obj.transform.position = new Vector3(0f, 0f, 0f);
			BackGroundManager.instance.change(BackGroundManager.BgType.ColorBg, Color.grey, true);
			_mode = RegisterMode.CREATE_NAME;
			LoadEffectManager.instance.release(() => {
				_mode = RegisterMode.CREATE_NAME;
			});
		});
	}

	private void pushTransferHave()
	{
		LoadEffectManager.instance.create(() => {
			transfer_obj.transform.position = new Vector3(0f, 480f, 0f);
			transfer_input_obj.transform.position = new Vector3(0f, 0f, 0f);
			_mode = RegisterMode.TRANSFER_INPUT;
			LoadEffectManager.instance.release(null);
		});
	}

	private void pushTransferDontHave()
	{
		LoadEffectManager.instance.create(LoadEffectManager.EffectType.Fade, () => {
			BackGroundManager.instance.change(BackGroundManager.BgType.Opening, Color.white, false);
			transfer_obj.transform.position = new Vector3(0f, 480f, 0f);
			description_obj.transform.position = new Vector3(0f, 0f, 0f);
			touch_blocker.gameObject.SetActive(true);
			// The touch screen stays off until descriptionEnd turns it back on when the scroll
			// finishes.
			touch_screen.gameObject.SetActive(false);
			_mode = RegisterMode.DESCRIPTION;
			LoadEffectManager.instance.release(() => {
				// The scroll starts only after the load effect has been released.
				description_obj.GetComponent<RegisterDescriptionManager>().startInit(descriptionEnd);
			});
		});
	}

	private void pushBack()
	{
		LoadEffectManager.instance.create(() => {
			transfer_obj.transform.position = new Vector3(0f, 0f, 0f);
			transfer_input_obj.transform.position = new Vector3(0f, 480f, 0f);
			_mode = RegisterMode.TRANSFER;
			LoadEffectManager.instance.release(null);
		});
	}

	private void descriptionEnd()
	{
		touch_screen.SetActive(true);
	}
}
