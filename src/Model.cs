/*
 * Reads the Models/ModelList XML resource into layers that each hold poses, then instantiates each
 * pose's prefab switched off under a per-layer container beneath the "Models" object. Callers then
 * flip one pose's active state by layer and pose list position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class Pose {
	public string sAsset;
	public GameObject	go;
	public int index;
	
	public Pose() { }
}

public class Layer {

	public string sName;
	public string sProductId;
	public List<Pose> poses = new List<Pose>();
	
	public Layer() { }
};

public class ModelList {

	public List<Layer> layers = new List<Layer>();
	
	public ModelList() {
		TextAsset bindata = (TextAsset) Resources.Load("Models/ModelList", typeof(TextAsset) );
		StringReader txtstream = new StringReader(bindata.text);
		txtstream.Read(); // trim
		
		XmlReader reader = XmlReader.Create(txtstream);
		
		string text = string.Empty;		// Used to hold our element text 
		Layer layer = null;
		Pose pose = null;
 
		// The last element name seen decides where a following text node goes. A Pose element
		// needs a Layer before it, and a missing id attribute converts to 0.
		while(reader.Read()) {
			switch(reader.NodeType) {
				case XmlNodeType.Element:
					text = reader.Name;
					if (text == "Layer") { 
						layer = new Layer();
						layers.Add (layer);
					}
					if (text == "Pose") {
						pose = new Pose();
						pose.index = Convert.ToInt32(reader["id"]);
						layer.poses.Add(pose);
					}
					break;
				case XmlNodeType.Text:
					switch (text) {
						case "ProductId":
							layer.sProductId = reader.Value;
							break;
						case "Name":
							layer.sName = reader.Value;
							break;
						case "Asset":
							pose.sAsset = reader.Value;
							break;
					}
					break;
				case XmlNodeType.EndElement:
					break;
				}
		}
		
		InstantiateModels();
	}
	
	void InstantiateModels() {
		GameObject root = GameObject.Find ("Models");
		foreach (var layer in layers) {
			
			// Create pose container and parent
			GameObject poseContainer = new GameObject();
			poseContainer.transform.parent = root.transform;
			
			foreach (var pose in layer.poses) {
				string assetPath = "Models/Scene Prefabs/" + pose.sAsset;
				UnityEngine.Object asset = Resources.Load(assetPath);
				// An asset path that loads nothing leaves pose.go null.
				GameObject pref = asset != null ? (GameObject) UnityEngine.Object.Instantiate(asset) : null;
				if ( pref != null ) {
					// Turn off by default, and parent under layer
					pref.SetActiveRecursively(false);
					pref.transform.parent = poseContainer.transform; 
					
					// Hold reference for activate/deactivate
					pose.go = pref;
				}
			}
		}
	}
	
	/// <summary>
	/// Flips the active state, so two calls with the same indices restore it; indices are list
	/// positions, not Pose.index.
	/// </summary>
	public void ToggleModelActivated(int poseId, int layerId) {
		Layer layer = this.layers[layerId];
		Pose pose = layer.poses[poseId];
		pose.go.SetActiveRecursively(!pose.go.active);
	}
	
	// All models have the same number of poses
	public int PosesCount {
		// Returns a fixed 6 rather than counting parsed poses; MainUI uses it for wrapping and for
		// the number of page dots.
		get {
			return 6;
		}
	}
	
};
