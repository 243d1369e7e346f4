/*
 * Loads a cross-promotion banner. A text reply fetched from baseUrl names a Play Store package and
 * an image URL, the image is downloaded into the RawImage, and a click opens that package's store
 * page. Awake hides the image first. The Start coroutine then waits for each WWW download in turn.
 * A failed request or a malformed reply deactivates the whole object, so no empty button is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
    public class CrossAdsButton : MonoBehaviour
    {
        /// <summary>
        /// The reply is expected to hold fields separated by '#'; Start shows how they are used.
        /// </summary>
        public string baseUrl = "http://crosslink.example/files/crosslink.php";

        private RawImage rawImageComponent;
        private WWW wwwText = null;
        private WWW wwwImage = null;

        private string targetUrl = string.Empty;
        private string imageUrl = string.Empty;

        private void Awake()
        {
            this.rawImageComponent = GetComponent<RawImage>();
            // Kept hidden until a texture has loaded, so no blank image shows while downloading.
            this.rawImageComponent.enabled = false;
        }

        IEnumerator Start()
        {
            this.wwwText = new WWW(this.baseUrl);
            yield return this.wwwText;
            if(this.wwwText.error != null)
            {
                Debug.Log("There was an error loading the text URL: " + this.wwwText.error);
                this.gameObject.SetActive(false);
            }
            else
            if(this.wwwText.text != null)
            {
                string[] arr = this.wwwText.text.Split('#');
                if(arr.Length >= 3)
                {
                    this.targetUrl = "market://details?id=" + arr[0];
                    this.imageUrl = arr[2];

                    this.wwwImage = new WWW(this.imageUrl);
                    yield return this.wwwImage;

                    if(this.wwwImage.error != null)
                    {
                        Debug.Log("There was an error loading the image URL: " + this.wwwImage.error);
                        this.gameObject.SetActive(false);
                    }

                    if(this.wwwText != null && this.wwwImage != null)
                    {
                        if(this.rawImageComponent)
                        {
                            if(this.wwwImage.isDone == true)
                            {
                                this.rawImageComponent.enabled = true;
                                this.rawImageComponent.texture = this.wwwImage.texture;
                            }
                        }
                        else
                        {
                            this.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    this.gameObject.SetActive(false);
                }
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Uses the store link built in Start; it stays an empty string until the reply has been
        /// parsed.
        /// </summary>
        public void OnClick()
        {
            Debug.Log("Opening: " + this.targetUrl);
            Application.OpenURL(this.targetUrl);
        }
    }
}
