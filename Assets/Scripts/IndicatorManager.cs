/*
 * Counts requests for a loading indicator and toggles one hidden child object.
 */
using UnityEngine;

/// <summary>
/// 通信中インジケータの管理
/// create() と release() の回数を数え、1 つでも残っている間は表示する
/// </summary>
public class IndicatorManager : MonoBehaviour
{
	public static IndicatorManager instance { get; private set; }

	private GameObject _indicator;
	private int _count = 0;

	private void Awake()
	{
		instance = this;

		_indicator = new GameObject("Indicator");
		_indicator.transform.parent = transform;
		_indicator.SetActive(false);
	}

	public void create()
	{
		_count++;
		_indicator.SetActive(true);
	}

	public void release()
	{
		// Extra releases stop at zero, so they cannot cancel a later create; e.g. create, create,
		// release leaves it shown.
		if (_count > 0)
		{
			_count--;
		}
		_indicator.SetActive(_count > 0);
	}
}
