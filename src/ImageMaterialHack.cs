/*
 * Assigns one material to a fixed list of images or to every Image under a given object, inactive
 * ones included; null entries are logged and skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageMaterialHack : MonoBehaviour {
	public Material targetMaterial;
	public List<Image> targetImages;

	public void UpdateMainImages(){
		UpdateMaterial (targetImages);
	}
	public void UpdateImagesInParent(GameObject parentObject){
		Image[] images = parentObject.transform.GetComponentsInChildren<Image> (true);
		UpdateMaterial (images);
	}
	/// <summary>
	/// foreach casts each element to Image, so the sequence must hold only images.
	/// </summary>
	public void UpdateMaterial(IEnumerable images){
		foreach (Image image in images) {
			if(image==null){
				Log.warning ("[ImageMaterialHack] image == null");
			}else{
				image.material = targetMaterial;
			}
		}
	}

}
