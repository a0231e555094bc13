/*
 * Shows the player's car as a body sprite with four layered sprites for the top, front, bottom and
 * misc parts. OnEnable starts UpdateCarParts, which waits one frame and then picks each layer's
 * clip from the name of the fitted part. The frame within that clip is set to the car type, so one
 * clip holds the part's image for every car. Outside endless mode the map button is shown. With
 * bOwnsFinalCut set, stat bars are filled from CarTypeInfo and all five sprites are moved to y =
 * 78.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarPanel : MonoBehaviour {
	
	public GameObject mapButton;
	public PackedSprite carSpr;
	public PackedSprite topCarSpr;
	public PackedSprite frontCarSpr;
	public PackedSprite bottomCarSpr;
	public PackedSprite miscCarSpr;
	public GameObject carStats;
	public UIProgressBar speedBar;
	public UIProgressBar durabilityBar;
	public UIProgressBar reliabilityBar;
	
	void OnEnable () {
		
		StartCoroutine (UpdateCarParts());
		
		// The map button is only ever switched on here, never off.
		if (!Stats.Endless) {
			mapButton.SetActive (true);
		}
		
		if (Stats.bOwnsFinalCut) {
			carStats.SetActive(true);
			// Stats run from 0 to 5 and the bars from 0 to 1. For example, a speed of 3 fills 0.6
			// of the bar.
			speedBar.Value = CarTypeInfo.Speed / 5.0f;
			durabilityBar.Value = CarTypeInfo.Durability / 5.0f;
			reliabilityBar.Value = CarTypeInfo.Relability / 5.0f;
			
			// Only y changes, and all five sprites move together, so the layers keep their places
			// relative to each other.
			carSpr.transform.position = new Vector3(carSpr.transform.position.x, 78, carSpr.transform.position.z);
			topCarSpr.gameObject.transform.position = new Vector3(topCarSpr.gameObject.transform.position.x, 78, topCarSpr.gameObject.transform.position.z);
			frontCarSpr.gameObject.transform.position = new Vector3(frontCarSpr.gameObject.transform.position.x, 78, frontCarSpr.gameObject.transform.position.z);
			bottomCarSpr.gameObject.transform.position = new Vector3(bottomCarSpr.gameObject.transform.position.x, 78, bottomCarSpr.gameObject.transform.position.z);
			miscCarSpr.gameObject.transform.position = new Vector3(miscCarSpr.gameObject.transform.position.x, 78, miscCarSpr.gameObject.transform.position.z);
		}
	}
	
	public IEnumerator UpdateCarParts() {
		yield return null; //wait till next frame
		
		// The body uses the car type as its clip index, while the part layers use it as a frame
		// index.
		carSpr.PlayAnim((int)Stats.CarType);
		
		if (Stats.TopCarPart != null) {
			// Names must match exactly, so "Radio " below includes its trailing space. Any name
			// not listed falls back to clip 0, the same clip used when no part is fitted.
			switch (Stats.TopCarPart.name) {
			case "Armored Windows":
				topCarSpr.PlayAnim(1);
				break;
			case "Carrier":
				topCarSpr.PlayAnim(2);
				break;
			case "Chainsaw Windows":
				topCarSpr.PlayAnim(3);
				break;
			case "Solar Panel":
				topCarSpr.PlayAnim(4);
				break;
			case "Tinted Windows":
				topCarSpr.PlayAnim(5);
				break;
			default:
				topCarSpr.PlayAnim(0);
				break;
			}
			// For example, CarType 2 shows frame 2 of the chosen part's clip.
			topCarSpr.SetCurFrame((int)Stats.CarType);
		} else {
			// With no part fitted, clip 0 plays and no frame is set.
			topCarSpr.PlayAnim(0);
		}
		
		if (Stats.FrontCarPart != null) {
			switch (Stats.FrontCarPart.name) {
			case "Cowcatcher":
				frontCarSpr.PlayAnim(1);
				break;
			case "V6 Engine":
				frontCarSpr.PlayAnim(2);
				break;
			case "Fog Lights":
				frontCarSpr.PlayAnim(3);
				break;
			default:
				frontCarSpr.PlayAnim(0);
				break;
			}
			frontCarSpr.SetCurFrame((int)Stats.CarType);
		} else {
			frontCarSpr.PlayAnim(0);
		}
		
		if (Stats.BottomCarPart != null) {
			switch (Stats.BottomCarPart.name) {
			case "Offroad Tires":
				bottomCarSpr.PlayAnim(1);
				break;
			case "Snow Tires":
				bottomCarSpr.PlayAnim(2);
				break;
			case "Rain Tires":
				bottomCarSpr.PlayAnim(3);
				break;
			case "Nev-R-Break Tires":
				bottomCarSpr.PlayAnim(4);
				break;
			case "Sup-R-Last Tires":
				bottomCarSpr.PlayAnim(5);
				break;
			default:
				bottomCarSpr.PlayAnim(0);
				break;
			}
			bottomCarSpr.SetCurFrame((int)Stats.CarType);
		} else {
			bottomCarSpr.PlayAnim(0);
		}
		
		if (Stats.MiscCarPart != null) {
			switch (Stats.MiscCarPart.name) {
			case "Radio ":
				miscCarSpr.PlayAnim(1);
				break;
			case "Sno-Cone Machine":
				miscCarSpr.PlayAnim(2);
				break;
			case "Yard Sale Sign":
				miscCarSpr.PlayAnim(3);
				break;
			case "Air Freshener":
				miscCarSpr.PlayAnim(4);
				break;
			case "GPS":
				miscCarSpr.PlayAnim(5);
				break;
			default:
				miscCarSpr.PlayAnim(0);
				break;
			}
			miscCarSpr.SetCurFrame((int)Stats.CarType);
		} else {
			miscCarSpr.PlayAnim(0);
		}
	}
}
