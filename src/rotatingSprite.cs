/*
 * Component with empty Start and Update, so it has no runtime behaviour.
 */
using UnityEngine;using System.Collections;using UnityEngine.EventSystems;

public class rotatingSprite:MonoBehaviour{void Start(){}void Update(){}}
