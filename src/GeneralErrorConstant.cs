/*
 * LOGIN_SUCCESS is a writable static int that starts at 0.
 */
using UnityEngine;

public class GeneralErrorConstant : MonoBehaviour
{
    public static int LOGIN_SUCCESS;
}
