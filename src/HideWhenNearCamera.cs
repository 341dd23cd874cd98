/*
 * Fades a shared colour's alpha toward zero while a collider whose name starts with "NearCollider"
 * overlaps this trigger, and back toward full while none does. The trigger callbacks only set
 * isFading, while Update moves the alpha by fadePerSecond times the frame time and writes the
 * colour to every renderer in hideTogether each frame.
 */
using UnityEngine;


    public class HideWhenNearCamera : MonoBehaviour
    {
        bool isFading = false;
        /// <summary>
        /// Alpha units per second, so a full fade from 1 to 0 takes 0.4 seconds.
        /// </summary>
        float fadePerSecond = 2.5f;
        Color color = new Color(249.0f / 255, 12.0f / 255, 12.0f / 255, 1.0f);

        public Renderer[] hideTogether;


        void Update()
        {



            if (isFading == false)
            {

                if (color.a < 0.999f)
                {
                    // The step is not clamped, so alpha can end slightly above 1, for example 0.99
                    // plus 0.04 gives 1.03.
                    color = new Color(color.r, color.g, color.b, color.a + (fadePerSecond * Time.deltaTime));
                }

                SetMaterialColors(color);

            }
            else
            {
                if (color.a > 0)
                {
                    color = new Color(color.r, color.g, color.b, color.a - (fadePerSecond * Time.deltaTime));
                }
                else
                {
                    //explicilty set alpha to zero as it will bleed beyond 0 and never reset
                    color = new Color(color.r, color.g, color.b, 0f);
                }

                SetMaterialColors(color);

            }
        }


        void OnTriggerEnter (Collider c)
        {
            if (c.gameObject.name.StartsWith("NearCollider"))
            {
                isFading = true;
            }
        }

        void OnTriggerStay (Collider c)

        {

            // Sets fading again if another collider's exit cleared it while this one still
            // overlaps.
            if ((c.gameObject.name.StartsWith("NearCollider")) == true && isFading == false)
            {
                isFading = true;
            }
        }

        void OnTriggerExit (Collider c)
        {
            if (c.name == "Hand")
            {
                return;
            }

            if (c.gameObject.name.StartsWith("NearCollider"))
            {
                isFading = false;
            }
        } 



    void SetMaterialColors (Color _color)
    {
            if (hideTogether.Length > 0)
        {
            for (int x = 0; x < hideTogether.Length; x++)
            {
                hideTogether[x].material.color = _color;
            }
        }

            
       
    }
}
