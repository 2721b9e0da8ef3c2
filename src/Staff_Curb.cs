/*
 * Handles the player car hitting a curb during play. Players whose best is under 7000 and who are
 * still under 5000 distance get a soft reset to QuickRdy. Everyone else ends the run, and the car
 * is knocked away by an explosion force at the first contact point.
 */
using UnityEngine;

public class Staff_Curb : MonoBehaviour {


    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (Mng_Scene_Playground.Instance.MyPlaySceneStatus == PlaySceneStatus.InPlay)
            {
                // Both conditions must hold, so a best of 6000 at distance 5200 still ends the
                // run.
                if (UserProp_N_Mstone.Instance.UserRecord < 7000
                    && Mng_UI.Instance.m_curDistance < 5000.00f)
                {
                    EffectManager.Instance.PlayRandomAudio(EffectManager.Instance.audios_hit);
                    Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.QuickRdy;
                }
                else
                {
                    Mng_Scene_Playground.Instance.MyPlaySceneStatus = PlaySceneStatus.AfterPlay;
                    PlayerMove.Instance.GetComponent<Rigidbody>().AddExplosionForce(2000.0f, collision.contacts[0].point, 2.0f);
                    EffectManager.Instance.PlayRandomAudio(EffectManager.Instance.audios_hit);

                }
            }                        
        }
    }
}
