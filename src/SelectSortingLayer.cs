/*
 * Moves any line, trail or particle renderer on this object to the named sorting layer at start,
 * and skips component kinds that are absent.
 */
using UnityEngine;

public class SelectSortingLayer : MonoBehaviour 
{
	public string sortingLayerName = "Interactable";
	LineRenderer l;
	TrailRenderer t;
	ParticleSystem pe;
	void Start ()
	{
		l = GetComponent<LineRenderer>();
		if(l!=null)
		{
			l.renderer.sortingLayerName=sortingLayerName;
		}

		t = GetComponent<TrailRenderer>();
		if(t!=null)
		{
			t.renderer.sortingLayerName=sortingLayerName;
		}

		pe = GetComponent<ParticleSystem>();
		if(pe!=null)
		{
			pe.renderer.sortingLayerName=sortingLayerName;
		}
	}
}
