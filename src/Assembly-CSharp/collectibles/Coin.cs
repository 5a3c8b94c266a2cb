/*
 * Declares an empty MonoBehaviour that has no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using System;
using UnityEngine.Events;
using Object = UnityEngine.Object;


public  class Coin: MonoBehaviour {
}
