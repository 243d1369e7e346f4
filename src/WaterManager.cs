/*
 * Builds a large square grid of water tiles under a shared container and keeps that container on
 * this object's position. At start it instantiates tileNumber × tileNumber copies of waterTile,
 * 2500 units apart, and sets the base, reflection and specular colours of each tile's material.
 * Update moves the container to follow this object, and, when allowed, applies waterColor to every
 * tile again each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Water;

namespace ZENVOVIK
{
    public class WaterManager : MonoBehaviour
    {

        public GameObject waterTile;
        public int tileNumber = 128;
        public Color waterColor = Color.white;
        public bool changeColorInRealtimeAllowed = false;

        private List<GameObject> tileList = new List<GameObject>();
        private GameObject waterContainer;

        // Use this for initialization
        void Start()
        {

            // The object's own renderer is hidden; it serves only as the anchor for the grid.
            GetComponent<Renderer>().enabled = false;
            waterContainer = BasicFunctions.CreateContainerIfNotExists("_WATER");

            // Integer division: with the default 128, i and k run from -64 to 63, which gives
            // 16384 tiles. An odd value such as 5 gives half 2 and a 4 × 4 grid.
            int halfOfTileDim = tileNumber / 2;
            for (int i = -halfOfTileDim; i < halfOfTileDim; i++)
                for (int k = -halfOfTileDim; k < halfOfTileDim; k++) {
                    GameObject curr_tile = Instantiate(waterTile);

                    // The tile has no parent yet, so this sets its world position; assigning
                    // transform.parent afterwards keeps that world position.
                    curr_tile.transform.localPosition = new Vector3(2500 * i, 0, 2500 * k);
                    // Scaled 50 on X and 25 on Z, while spaced 2500 apart on both axes.
                    curr_tile.transform.localScale = new Vector3(50,1,25);

                    curr_tile.transform.parent = waterContainer.transform;
                    tileList.Add(curr_tile);
                }

            //Add only once
            for (int i=0;i<tileList.Count;i++)
            {
                // The water effect components are added to the first tile only.
                if (i == 0)
                {
                    tileList[i].AddComponent<WaterBase>();
                    tileList[i].AddComponent<SpecularLighting>();
                    tileList[i].AddComponent<PlanarReflection>();
                    tileList[i].AddComponent<GerstnerDisplace>();
                }

                // Renderer.material gives each tile its own material instance, so each tile is
                // coloured separately.
                tileList[i].GetComponent<Renderer>().material.SetColor("_BaseColor", waterColor);
                tileList[i].GetComponent<Renderer>().material.SetColor("_ReflectionColor", waterColor);
                tileList[i].GetComponent<Renderer>().material.SetColor("_SpecularColor", waterColor);
            }

        }

        // Update is called once per frame
        void Update()
        {
            // Moving the container moves every tile with it, so the grid follows this object.
            if (waterContainer.transform.position != transform.position)
            {
                waterContainer.transform.position = transform.position;
            }

            // This touches every tile each frame while enabled; that is 16384 tiles at the default
            // size.
            if (changeColorInRealtimeAllowed)
                for (int i = 0; i < tileList.Count; i++)
                {
                    tileList[i].GetComponent<Renderer>().material.SetColor("_BaseColor", waterColor);
                    tileList[i].GetComponent<Renderer>().material.SetColor("_ReflectionColor", waterColor);
                    tileList[i].GetComponent<Renderer>().material.SetColor("_SpecularColor", waterColor);
                }
        }
    }
}
