/*
 * Draws a row of page indicator dots under a parent and lights exactly the one for the current
 * page. The dots are centred on x = 0 with fixed spacing, and SetIndex, Right and Left move the
 * lit dot with wrap-around.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ExplanationPagination
{
	private const float _PAGINATION_SEPARATION = 20.0f;

	private int _numPages;
	private List<GameObject> _paginationOnObjects;
	private int _currentPage;
	private GameObject _skin;

	public ExplanationPagination(GameObject parent, int numPages)
	{
		_numPages = numPages;
		_skin = Singleton<ResourceManager>.instance.InstantiateByName("EXPLANATION_OVERLAY", new Vector3(0.0f, 0.0f, 0.0f), parent);
		_skin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -60f);

		_paginationOnObjects = new List<GameObject>();

		// Offset that centres the row: for 4 pages it is 3 * -0.5 * 20 = -30, giving dots at -30,
		// -10, 10 and 30.
		float startPointAdj = (_numPages - 1) * -0.5f * _PAGINATION_SEPARATION;
		for (int i = 0; i < _numPages; i++)
		{
			GameObject pagination = Singleton<ResourceManager>.instance.InstantiateByName("PAGINATION", new Vector3((i * _PAGINATION_SEPARATION) + startPointAdj, 0.0f, 0.0f), _skin);
			GameObject on = WBTools.FindChildByName(pagination, "On");
			_paginationOnObjects.Add(on);
			on.SetActive(false);
		}

		_currentPage = 0;
		_paginationOnObjects[_currentPage].SetActive(true);
	}

	public void Cleanup()
	{
		foreach (GameObject overlayObject in _paginationOnObjects)
		{
			UnityEngine.Object.Destroy(overlayObject);
		}
		UnityEngine.Object.Destroy(_skin);
	}

	public void SetIndex(int index)
	{
		// Wraps the index, e.g. 5 with 4 pages selects page 1.
		_currentPage = index % _numPages;
		_UpdatePaginations();
	}

	public void Right()
	{
		_currentPage++;
		_currentPage = _currentPage % _numPages;
		_UpdatePaginations();

	}

	public void Left()
	{
		_currentPage--;
		// Stepping left from page 0 wraps to the last page.
		if (_currentPage < 0)
		{
			_currentPage = _numPages - 1;
		}

		_UpdatePaginations();
	}

	private void _UpdatePaginations()
	{
		// Clearing every dot before lighting one keeps exactly one dot lit.
		foreach (GameObject on in _paginationOnObjects)
		{
			on.SetActive(false);
		}

		_paginationOnObjects[_currentPage].SetActive(true);
	}
}
