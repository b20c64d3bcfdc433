/*
 * Shows a combo counter as up to five digit images. Update polls nComboCount each frame, and when
 * it differs from the last value shown, ChangeComboCount splits it into decimal digits and looks
 * each one up in a sprite dictionary filled in Awake. The digits fill the boxes from index 0
 * rightwards and the unused boxes are hidden. The text animation and the linked particle effect
 * then replay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffCombo : MonoBehaviour {

	public int nComboCount;
	public EffComboBomb effComboBomb;
	public Animation animComboTxt;

	/// <summary>
	/// Last value handed to ChangeComboCount; it starts at 0, so the display does nothing until
	/// nComboCount first changes.
	/// </summary>
	private int lastCount;
	public Sprite[] arrSpsdafsdf;
	public Image[] arrSRNumBox = new Image[5];
	/// <summary>
	/// Digit sprites keyed by sprite name, filled once in Awake.
	/// </summary>
	public Dictionary<string, Sprite> dicCombonums = new Dictionary<string, Sprite>();

	private void Awake() {
		Sprite[] combonums = Resources.LoadAll<Sprite>("SpriteCombonums");
		for (int i = 0; i < combonums.Length; i++) {
			// Add throws if two sprites under SpriteCombonums share a name.
			dicCombonums.Add(combonums[i].name, combonums[i]);
		}
	}

	private void Update() {
		if (nComboCount != lastCount) {
			ChangeComboCount(nComboCount);

			lastCount = nComboCount;
		}
	}

	public void ChangeComboCount(int combo) {
		// Zero hides every box and returns before the animation and the effect play.
		if (combo == 0) {
			for (int i = 0; i < arrSRNumBox.Length; i++) {
				arrSRNumBox[i].gameObject.SetActive(false);
			}
			return;
		}

		// Counts digits by scaling down by ten until the floor reaches 0; for 42, floor(4.2)=4
		// makes count 2, then floor(0.42)=0 stops the loop.
		float decimalsize = 0.1f;
		int count = 1;
		while (Mathf.FloorToInt(combo * decimalsize) > 0) {
			decimalsize *= 0.1f;
			count++;
		}

		// Each branch puts the most significant digit at index Length-5 and moves rightwards. With
		// five boxes, 42 puts 4 in box 0 and 2 in box 1 and hides boxes 2 to 4. Six or more digits
		// match no branch, so the boxes keep their old sprites while the animation still plays.
		if (count == 1) {
			SetSpriteRenderer(0, combo);
			arrSRNumBox[arrSRNumBox.Length - 4].gameObject.SetActive(false);
			arrSRNumBox[arrSRNumBox.Length - 3].gameObject.SetActive(false);
			arrSRNumBox[arrSRNumBox.Length - 2].gameObject.SetActive(false);
			arrSRNumBox[arrSRNumBox.Length - 1].gameObject.SetActive(false);
		} else if (count == 2) {
			int one = combo % 10;
			int ten = (Mathf.FloorToInt(combo * 0.1f)) % 10;
			SetSpriteRenderer(arrSRNumBox.Length - 4, one);
			SetSpriteRenderer(arrSRNumBox.Length - 5, ten);

			arrSRNumBox[arrSRNumBox.Length - 3].gameObject.SetActive(false);
			arrSRNumBox[arrSRNumBox.Length - 2].gameObject.SetActive(false);
			arrSRNumBox[arrSRNumBox.Length - 1].gameObject.SetActive(false);
		} else if (count == 3) {
			int one = combo % 10;
			int ten = (Mathf.FloorToInt(combo * 0.1f)) % 10;
			int hun = (Mathf.FloorToInt(combo * 0.01f)) % 10;
			SetSpriteRenderer(arrSRNumBox.Length - 3, one);
			SetSpriteRenderer(arrSRNumBox.Length - 4, ten);
			SetSpriteRenderer(arrSRNumBox.Length - 5, hun);

			arrSRNumBox[arrSRNumBox.Length - 1].gameObject.SetActive(false);
			arrSRNumBox[arrSRNumBox.Length - 2].gameObject.SetActive(false);
		} else if (count == 4) {
			int one = combo % 10;
			int ten = (Mathf.FloorToInt(combo * 0.1f)) % 10;
			int hun = (Mathf.FloorToInt(combo * 0.01f)) % 10;
			int th = (Mathf.FloorToInt(combo * 0.001f)) % 10;
			SetSpriteRenderer(arrSRNumBox.Length - 2, one);
			SetSpriteRenderer(arrSRNumBox.Length - 3, ten);
			SetSpriteRenderer(arrSRNumBox.Length - 4, hun);
			SetSpriteRenderer(arrSRNumBox.Length - 5, th);
			arrSRNumBox[arrSRNumBox.Length - 1].gameObject.SetActive(false);
		} else if (count == 5) {
			int one = combo % 10;
			int ten = (Mathf.FloorToInt(combo * 0.1f)) % 10;
			int hun = (Mathf.FloorToInt(combo * 0.01f)) % 10;
			int th = (Mathf.FloorToInt(combo * 0.001f)) % 10;
			int tth = (Mathf.FloorToInt(combo * 0.0001f)) % 10;
			SetSpriteRenderer(arrSRNumBox.Length - 1, one);
			SetSpriteRenderer(arrSRNumBox.Length - 2, ten);
			SetSpriteRenderer(arrSRNumBox.Length - 3, hun);
			SetSpriteRenderer(arrSRNumBox.Length - 4, th);
			SetSpriteRenderer(arrSRNumBox.Length - 5, tth);
		}

		animComboTxt.Play("comboanimaion");

		effComboBomb.PlayComboBombEffect(count);
	}

	private void SetSpriteRenderer(int idx, int val) {
		arrSRNumBox[idx].gameObject.SetActive(true);
		Sprite sp;
		// The key is combo_y followed by the digit; a missing key leaves sp null, so the image
		// gets no sprite.
		dicCombonums.TryGetValue("combo_y" + val.ToString(), out sp);
		arrSRNumBox[idx].sprite = sp;
		arrSRNumBox[idx].SetNativeSize();
	}
}
