/*
 * Each time the component is enabled, sets the flagged local position axes to zero and keeps the
 * other axes as they are. Example: with only Set_Y_0 set, a local position of (2, 5, 1) becomes
 * (2, 0, 1).
 */
using UnityEngine;

public class OnEnableSet0 : MonoBehaviour
{
    public int SetX;
    public int SetY;
    public int SetZ;
    public bool Set_X_0;
    public bool Set_Y_0;
    public bool Set_Z_0;

    void OnEnable()
    {

        if (Set_X_0)
        {

            transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);



        }

        if (Set_Y_0)
        {

            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);



        }


        if (Set_Z_0)
        {

            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }



    }
}
