/*
 * Keeps one district's gang number, saved in PlayerPrefs under the object's name, and applies it
 * to every direct child that has an AiCombat component. A second after Start, the saved number is
 * passed to ChangeHoodControl; if there is no save, the Inspector value is used. ChangeHoodControl
 * saves the number again, picks team 1 or 2, recolours the district plane and updates each member.
 * The other public methods loop over the same children to revive them, to mark them as targets
 * with minimap icons or clear that, or to send them into combat with the current player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


    public class HoodControl : MonoBehaviour
    {

    public MeshRenderer AlphaPlane;
    /// <summary>
    /// Overwritten by the saved value when one exists. A value above 2 turns the whole district off
    /// at startup.
    /// </summary>
    public int HoodDistrictNumber = 1;
    /// <summary>
    /// Only ChangeHoodControl sets this. It becomes 1 for gang 0 or 1, and 2 for gang 2 and up.
    /// </summary>
    public int HoodTeam = 1;


    // Use this for initialization
    public void Start()
    {
     

        StartCoroutine(StartFunction());



    }

    //Start function with delay!!
    IEnumerator StartFunction()
    {
        // For the first second, anything reading HoodTeam or the members' HoodArea still sees the
        // Inspector values.
        yield return new WaitForSeconds(1.0f);
        //Check if a save is available
        if (PlayerPrefs.HasKey("HoodSave_" + transform.name))
        {
            HoodDistrictNumber = PlayerPrefs.GetInt("HoodSave_" + transform.name);

        }

        ChangeHoodControl(HoodDistrictNumber);

        // Example: a saved 3 is still applied to the members first, and only then is the district
        // object turned off.
        if (HoodDistrictNumber > 2)
        {
            gameObject.SetActive(false);
        }

    }

    public void ReviveHood()
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<AiCombat>() != null)
            {
                child.GetComponent<AiCombat>().ReviveAI();
            }
        }

    }


    public void SetHoodAsTarget()
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<AiCombat>() != null)
            {
                child.GetComponent<AiCombat>().SetTarget();

                // Each child with AiCombat must also carry a bl_MiniMapItem. The icon is created
                // before that component is enabled.
                child.GetComponent<bl_MiniMapItem>().CreateIcon();
                child.GetComponent<bl_MiniMapItem>().enabled = true;
            }
        }
    }

    public void RemoveHoodAsTarget()
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<AiCombat>() != null)
            {
                child.GetComponent<AiCombat>().RemoveTarget();

                child.GetComponent<bl_MiniMapItem>().DestroyItem(true);

                child.GetComponent<bl_MiniMapItem>().enabled =false;

                // Pointing the target at the child's own transform and zeroing VerticalMovement
                // leaves the member standing with nothing to chase.
                child.GetComponent<PlayerAtts>().target = child.transform;
                child.GetComponent<AiCombat>().Alarmed = false;
                child.GetComponent<SetupAndUserInput>().DisableAiAim();
                child.GetComponent<SetupAndUserInput>().VerticalMovement = 0;


            }
        }
    } 

    public void SetHoodAlarmed()
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<AiCombat>() != null)
            {
            
                child.GetComponent<AiCombat>().Alarmed = true;
            // Each alarmed member enters combat against whatever object is currently MainManager's
            // CurrentPlayerGameObject.
            child.GetComponent<AiCombat>().CombatMode(MainManager.instance.CurrentPlayerGameObject.transform);
          }
        }
    }

    /// <summary>
    /// Saves GangNumber under this district's name, then maps it to a team: 0 or 1 gives team 1, 2 or
    /// more gives team 2. Example: GangNumber = 3 saves 3, sets HoodTeam 2 and gives every member
    /// HoodArea 3.
    /// </summary>
    public void ChangeHoodControl(int GangNumber)
    {
        //Save it
        PlayerPrefs.SetInt("HoodSave_" + transform.name, GangNumber);



        int TeamNumber = 1;

        if (GangNumber >= 2)
        {
            TeamNumber = 2;


        }
        HoodTeam = TeamNumber;



        if (AlphaPlane != null)
        {

            // Loads Gangsters/HoodTeam_1 or Gangsters/HoodTeam_2 from Resources and assigns a new
            // instantiated copy, so the loaded asset itself is not changed.
            AlphaPlane.material = (Material)Instantiate(Resources.Load("Gangsters/HoodTeam_" + TeamNumber, typeof(Material)));

        }

        foreach (Transform child in transform)
        {
            if (child.GetComponent<AiCombat>() != null)
            {
                child.GetComponent<AiCombat>().HoodArea = GangNumber;
                child.GetComponent<AiCombat>().HoodTeam = TeamNumber;
            child.GetComponent<AiCombat>().SetGangster();
        }
        }



    }



}
