/*
 * Holds a purchasable item's display data. Start joins descriptionTextList with newlines into
 * DescriptionText, caches the UI Image whose alpha SetFading sets, and finds the
 * "weaponLaunchZone" child returned by GetActualWeaponLaunchZone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ZENVOVIK
{
	public class GenericProperty : MonoBehaviour
	{
		public string fullName="PROPERTY";
		public int price=100;
		public List<string> descriptionTextList=new List<string>();
		private string descriptionText=string.Empty;

		private Transform weaponLaunchZone;
		private Image image;

		void Start ()
		{
			image=GetComponent<Image>();
			weaponLaunchZone = BasicFunctions.GetTransformInChildsByName (transform, "weaponLaunchZone");

			for (int i=0; i<descriptionTextList.Count; i++) {
				descriptionText+=descriptionTextList[i];

				// Newlines go only between entries: ["A","B"] gives "A\nB", and an empty list
				// leaves the text empty.
				if (i != descriptionTextList.Count - 1) {
					descriptionText+="\n";
				}
			}
		}

		public void SetFading(float f)
		{
			Color aux=image.color;
			// Only alpha changes; the RGB values stay as they are.
			aux.a=f;
			image.color=aux;
		}

		public string DescriptionText
		{
			get{ 
				return descriptionText;
			}
		}

		public Transform GetActualWeaponLaunchZone()
		{
			return weaponLaunchZone;
		}
	}
}
