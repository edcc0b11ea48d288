/*
 * Step 0 covers the whole screen; later steps set nothing up.
 */
using UnityEngine;

public class Tutorial4a4 : TutorialBase {

    public override void Progress()
    {
        if(TutorialProgress == 0){
            TutorialMisc.ShowCoverEverything();
        }


    }
}
