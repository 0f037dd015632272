/*
 * An empty MonoBehaviour component that declares no fields or methods.
 */
using System.Collections;
using UnityEngine;

public class Module : MonoBehaviour
{
}
