/*
 * Drains an image's fill while enabled and closes the current popup once the fill is empty.
 * Disabling the component refills the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class Revival : MonoBehaviour
{
    public Image full;
    private bool isOpened = false;
    private float fillAmount = 1;

    void OnEnable()
    {
        isOpened = true;    
    }

    // Update is called once per frame
    void Update()
    {
        if(isOpened)
        {
            // Dividing by 5 drains the fill from 1 to 0 over about five seconds.
            fillAmount -= Time.deltaTime/5;
        }
        
        full.fillAmount = fillAmount;

        if(fillAmount < 0 && isOpened)
        {
            isOpened = false;
            Notification.Instance.ClosePopUp();
        }
    }
    void OnDisable()
    {
        isOpened = false;
        full.fillAmount = 1;
        fillAmount = 1; 
    }

}
