/*
 * Keeps lists for a small layered network; the constructor uses its numbers only as list
 * capacities, so Layers starts empty.
 */
using System.Collections.Generic;

public class ann
{
	List<float> weights;
	List<float> inputs;
	List<int> Layers;
	List<float> inputLayer;
	List<neurons> LayerNuerons;

	public ann(int inputs,int layers)
	{
		inputLayer = new List<float>(inputs);
		Layers = new List<int>(layers);
	}

	public int getlayersLength()
	{
		return Layers.Count;
	}

	public List<neurons> getNeuronsInLayer () {
	
		return LayerNuerons;
	}
	void neurons()
	{
	}
}
