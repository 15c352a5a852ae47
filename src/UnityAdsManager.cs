/*
 * Empty component marked obsolete; it declares no fields or behaviour.
 */
using System;
using UnityEngine;

[Obsolete]
public class UnityAdsManager : MonoBehaviour {
}
