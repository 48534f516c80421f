using UnityEngine;

public class OpenDoor : MonoBehaviour {

    public bool isOpenOnPrisonerCollide;
    public string openClip = "Open";
    public int openSound = 15;
    bool isOpened;

    /// <summary>
    /// Plays the opening clip and its sound once; later calls leave the open door as it is.
    /// </summary>
    public void OpenDoorAnimation(SoundManager pSoundManager) {
        if (isOpened)
            return;

        isOpened = true;
        GetComponent<Animation>().Play(openClip);
        pSoundManager.PlaySound(openSound);
    }
}
