// Stand-in for the VR ad service's CallAdManager: call_Vast3D prints that the VR ad shows; no network.
using System;
using UnityEngine;

public class CallAdManager : MonoBehaviour
{
    public void call_Vast3D() => Console.WriteLine("Ad shown: VR (Vast3D) ad");
}
