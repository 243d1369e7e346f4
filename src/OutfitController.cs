/*
 * Finds the character mesh named H_DDS_CrowdRes, or H_DDS_LowRes if the first is absent, and
 * assigns it OutfitManager's current outfit material every frame.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZENVOVIK
{
	public class OutfitController : MonoBehaviour 
	{

		
		Renderer H_DDS_CrowdResRenderer;
		
		private void Start()
		{
			
		

			
			Transform H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName(transform,"H_DDS_CrowdRes");
			
			if(!H_DDS_CrowdRes)
				H_DDS_CrowdRes = BasicFunctions.GetTransformInChildsByName(transform,"H_DDS_LowRes");

			
			if(H_DDS_CrowdRes)
				H_DDS_CrowdResRenderer = H_DDS_CrowdRes.GetComponent<Renderer>();
			
			
			
			
			
		}
	
	
	


		private void Update()
		{
			
			if(OutfitManager.OUTFIT_MANAGER && H_DDS_CrowdResRenderer)
			{
				
				// The material is reassigned every frame, so outfit changes show up at once.
				H_DDS_CrowdResRenderer.material = OutfitManager.OUTFIT_MANAGER.GetActualOutfitMaterial();
				
			}
			
		}
		
		

	
	}
}
