/*
 * Runs the car selection view of CarScene. It spawns the selected car model, or a bouncing
 * placeholder while the car is not open, and animates the name banner, attribute panel and
 * turntable whenever the car changes. It turns horizontal drags into a damped sideways offset that
 * can step to the neighbouring car. Stat bars record the shown car's HP and power as a baseline,
 * which RefreshAttributeLayer later compares against mCar's current values. A once-only LateUpdate
 * pass selects the default item and page after the first frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public partial class CarScene : SceneBase
{
	#region logic code.

	/// <summary>
	/// Rebuilds the shown car for selectIndex. The previous car is unregistered from the map root
	/// before it is destroyed, and any placeholder is destroyed, so each call leaves only one
	/// model. The template key pads the index to four digits, so 3 becomes "0003".
	/// </summary>
	private void AddCar(bool dropAction)
	{
		if (mCar)
		{
			ccCarRoot_GameWorldMap.RemoveCar(mCar);
			Destroy(mCar.gameObject);
		}

		if (mCarDefault)
		{
			Destroy(mCarDefault);
		}

		mHostTemplate = HostTemplate.Tem(string.Format("{0:D4}", selectIndex));
		mCarTemplate = mHostTemplate.car;
		mCar = CarHost.Create(mHostTemplate, ccCarRoot_GameWorldMap);
		mCar.JustShow = true;

		GameObject carWheelColliders = YHUtils.FindGameObjectByName(mCar.CarWheels, "WheelColliders");

		WheelCollider wheelCollider = null;

		// Stiffens every wheel's suspension (spring 100000, damper 2500) so the display car sits
		// firmly. Each child of WheelColliders is expected to carry a WheelCollider.
		foreach (Transform t in carWheelColliders.transform)
		{
			wheelCollider = t.GetComponent<WheelCollider>();
			JointSpring jointSpring = wheelCollider.suspensionSpring;
			jointSpring.spring = 100000;
			jointSpring.damper = 2500;
			wheelCollider.suspensionSpring = jointSpring;
		}

		RefreshCarUnlockInfo();

		if (!IsOpenCar)
		{
			//if not open, set new character current used.
			CarIndexHelper.SetUsed(mTrueUseIndex);
			// The real car stays hidden and a generic model drops from 0.6 to rest with a bounce.
			mCar.gameObject.SetActive(false);
			mCarDefault = YHUtils.Instantiate("Entities/Car/car_00", ccCarRootTransform);
			mCarDefault.transform.localPosition = new Vector3(0f, 0.6f, 0f);

			mCarDefault.transform.DOLocalMove(Vector3.zero, 0.6f).SetEase(Ease.OutBounce);
		}
		else if (!IsUnlockCar)
		{
			//if not unlock, set new car current used.
			CarIndexHelper.SetUsed(mTrueUseIndex);
		}

		ccNameLabel_Text.text = IsOpenCar ? StringTemplate.Tem(mHostTemplate.car.Name).text : "???";

		if (dropAction)
		{
			// Starts the car 0.5 above its rest point so it drops onto the platform.
			mCar.transform.localPosition = new Vector3(0, 0.5f, 0);
            //add some car name action.
            ccNameBgTransform.DOKill();
            ccNameBgTransform.localRotation = Quaternion.Euler(0, 0, 0);
            // FastBeyond360 makes the banner flip through a full turn around X instead of treating
            // 360° as no rotation.
            ccNameBgTransform.DOLocalRotate(new Vector3(360, 0, 0f), 0.75f, RotateMode.FastBeyond360).SetEase(Ease.OutQuad);
        }

        ReinitAttributeLayer(dropAction);

        if (IsOpenCar)
        {
            //add some car action.
            ccCylinder001_DOTweenAnimation.DOPause();
            // Pauses the turntable tweens and zeroes their rotation, then resumes them after
            // 0.75s. Killing by id first means rapid switching never stacks several pending
            // restarts.
            ccCarRoot_DOTweenAnimation.DOPause();
            ccCarRootTransform.eulerAngles = Vector3.zero;

            DOTween.Kill("CarSceneDrop");
            DOTween.Sequence().SetId("CarSceneDrop").AppendInterval(0.75f).AppendCallback(() =>
            {
                ccCarRoot_DOTweenAnimation.DORestart();
                ccCylinder001_DOTweenAnimation.DOPlay();
            });
        }
    }

    /// <summary>
    /// With action set, the panel slides to x -225, its values are refreshed between the two moves,
    /// and it slides back to 0. Each move lasts 0.25s. Killing the id stops an earlier slide from
    /// overlapping.
    /// </summary>
    private void ReinitAttributeLayer(bool action)
	{
		if (action)
		{
			DOTween.Kill("AttributeLayerAction");
			Sequence tSequence = DOTween.Sequence();
			tSequence.SetId("AttributeLayerAction");
			tSequence.Append(ccAttributeLayer_RectTransform.DOAnchorPos(new Vector2(-225f, -335f), 0.25f).SetEase(Ease.OutSine));
			tSequence.AppendCallback(ReinitAttributeLayer);
			tSequence.Append(ccAttributeLayer_RectTransform.DOAnchorPos(new Vector2(0f, -335f), 0.25f).SetEase(Ease.OutSine));
		}
		else
		{
			ReinitAttributeLayer();
		}
	}

	/// <summary>
	/// Resets the panel to the current car. It also stores EquippedHP and EquippedPower as the
	/// baseline that RefreshAttributeLayer compares against.
	/// </summary>
	private void ReinitAttributeLayer()
	{
		int star = mHostTemplate.car.Star;

		GameObject tStar = null;

		// Shows Star1 to Star5 for every i below the star count, so a 3-star car lights
		// Star1–Star3.
		for (int i = 0; i < 5; i++)
		{
			tStar = YHUtils.FindGameObjectByName(ccStarLayer, string.Format("Star{0}", i + 1));
			tStar.SetActive(star > i);
		}

		ccHPUpIcon.SetActive(false);
		EquippedHP = mCar.HP;
		ccHPCountLabel_Text.text = IsOpenCar ? EquippedHP.ToString() : "???";
		ccHPUpPro_Image.fillAmount = 0f;
		// Integer division would truncate this, so EquippedHP and AttributeMaxHP are assumed to be
		// floats. The fill runs from 0 to 1 only while HP stays within the maximum.
		ccHPCurPro_Image.fillAmount = EquippedHP / AttributeMaxHP;
		ccHPDownPro_Image.fillAmount = 0;

		ccGSUpIcon.SetActive(false);
		EquippedPower = mCar.Power;
		ccGSCountLabel_Text.text = IsOpenCar ? EquippedPower.ToString() : "???";
		ccGSUpPro_Image.fillAmount = 0f;
		ccGSCurPro_Image.fillAmount = EquippedPower / AttributeMaxPower;
		ccGSDownPro_Image.fillAmount = 0;
	}

	/// <summary>
	/// Compares mCar's current stats with the stored baseline. On a rise, the Up bar shows the new
	/// value behind the Cur bar's old value; on a fall, Cur shows the new value and Down shows the
	/// old. For example, baseline 50, max 100, new 70 gives Up 0.7 and Cur 0.5.
	/// </summary>
	private void RefreshAttributeLayer()
	{
		//hp
		float newHP = mCar.HP;

		if (newHP > EquippedHP)
		{
			ccHPUpIcon.SetActive(true);
			ccHPUpIcon_Image.sprite = UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, "store_attribute_up");
			ccHPUpPro_Image.fillAmount = newHP / AttributeMaxHP;
			ccHPCurPro_Image.fillAmount = EquippedHP / AttributeMaxHP;
			ccHPDownPro_Image.fillAmount = 0;
		}
		else if (newHP < EquippedHP)
		{
			ccHPUpIcon.SetActive(true);
			ccHPUpIcon_Image.sprite = UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, "store_attribute_down");
			ccHPUpPro_Image.fillAmount = 0;
			ccHPCurPro_Image.fillAmount = newHP / AttributeMaxHP;
			ccHPDownPro_Image.fillAmount = EquippedHP / AttributeMaxHP;
		}
		else
		{
			ccHPUpIcon.SetActive(false);
			ccHPUpPro_Image.fillAmount = 0f;
			ccHPCurPro_Image.fillAmount = EquippedHP / AttributeMaxHP;
			ccHPDownPro_Image.fillAmount = 0;
		}

		ccHPCountLabel_Text.text = newHP.ToString();

		//power
		float newPower = mCar.Power;

		if (newPower > EquippedPower)
		{
			ccGSUpIcon.SetActive(true);
			ccGSUpIcon_Image.sprite = UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, "store_attribute_up");
			ccGSUpPro_Image.fillAmount = newPower / AttributeMaxPower;
			ccGSCurPro_Image.fillAmount = EquippedPower / AttributeMaxPower;
			ccGSDownPro_Image.fillAmount = 0;
		}
		else if (newPower < EquippedPower)
		{
			ccGSUpIcon.SetActive(true);
			ccGSUpIcon_Image.sprite = UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, "store_attribute_down");
			ccGSUpPro_Image.fillAmount = 0;
			ccGSCurPro_Image.fillAmount = newPower / AttributeMaxPower;
			ccGSDownPro_Image.fillAmount = EquippedPower / AttributeMaxPower;
		}
		else
		{
			ccGSUpIcon.SetActive(false);
			ccGSUpPro_Image.fillAmount = 0f;
			ccGSCurPro_Image.fillAmount = EquippedPower / AttributeMaxPower;
			ccGSDownPro_Image.fillAmount = 0;
		}

		ccGSCountLabel_Text.text = newPower.ToString();
	}

	private float GetOffset(PointerEventData ped)
	{
		// Converts the screen-pixel delta into canvas units, then scales it by 0.003.
		float offset = (ped.position.x - mLastTouchScreenPosX) * (ccCanvas_RectTransform.rect.width / Screen.width) * 0.003f;

		float sign = offset < 0 ? -1 : 1;

		//define dead-zone.
		float threshold = 0.15f;
		float resistance = 0.15f;

		offset = Mathf.Abs(offset);

		// Beyond 0.15 the growth is compressed and approaches 0.3 but never reaches it. A raw
		// offset of 1.15 gives 0.15 + 0.15 − 0.15/2 = 0.225.
		if (offset > threshold)
		{
			offset = threshold + resistance - (resistance / (1 + (offset - threshold)));
		}
		return offset * sign;
	}

	private void OnTouchScreenBegin(PointerEventData ped)
	{
        mLastTouchScreenPosX = ped.position.x;

		// Removing the handlers before adding them keeps a repeated touch-begin from subscribing
		// them twice.
		ccFullScreenEvent_UGUIEvent.onDrag -= OnDragScreen;
		ccFullScreenEvent_UGUIEvent.onPointerUp -= OnTouchScreenEnd;
		ccFullScreenEvent_UGUIEvent.onDrag += OnDragScreen;
		ccFullScreenEvent_UGUIEvent.onPointerUp += OnTouchScreenEnd;
	}

	private void OnDragScreen(PointerEventData ped)
	{
		float offset = GetOffset(ped);

		// Stops any bounce-back tween so it cannot overwrite the position set by the drag.
		ccCarRootTransform.DOKill();
		ccCarRootTransform.localPosition = CarRootPosition + new Vector3(0f, 0f, offset);

		// The page switch needs more than 0.2 after compression, so the raw drag must exceed about
		// 0.65. Dragging right (positive) moves to the previous car only above index 1. Dragging
		// left moves to the next only below mCount.
		bool switchPage = Mathf.Abs(offset) > 0.2f && ((offset > 0f && selectIndex > 1) || (offset < 0f && selectIndex < mCount));

		if (switchPage)
		{
			// Unsubscribes the handlers so one drag changes at most one page; a new touch-begin is
			// needed to drag again.
			ccFullScreenEvent_UGUIEvent.onDrag -= OnDragScreen;
			ccFullScreenEvent_UGUIEvent.onPointerUp -= OnTouchScreenEnd;

			GameApplication.Instance.TapticImpact(YHApplication.TapticImpactType.Medium);
			selectIndex += offset > 0f ? -1 : 1;
			ChangeCarPage();
		}
	}

	private void OnTouchScreenEnd(PointerEventData ped)
	{
		ccCarRootTransform.DOKill();
		// Returns the root to its rest position with a 0.3s bounce. The handlers stay subscribed
		// until the next touch-begin replaces them.
		ccCarRootTransform.DOLocalMove(CarRootPosition, 0.3f).SetEase(Ease.OutBounce);
	}

	/// <summary>
	/// Plays the switch sound and refreshes the page layer. The root is reset before AddCar so the
	/// new car drops from the rest position.
	/// </summary>
	private void ChangeCarPage()
	{
		SampleSound2D.PlayEffect("1009");
		RefreshCarPageLayer(true);
		ccCarRootTransform.DOKill();
		ccCarRootTransform.localPosition = CarRootPosition;
		AddCar(true);

		FindDefaultSelectedItem(true);
	}

	#endregion logic code.

	#region api code.

	public Transform GetUIRoot()
	{
		return ccUIRootTransform;
	}

	/// <summary>
	/// Refreshes the currency labels and every weapon item in all three lists.
	/// </summary>
	public void RefreshPanel()
	{
		RefreshCurrencyCount();

		foreach (WeaponItem item in FRItems)
		{
			item.RefreshItem();
		}

		foreach (WeaponItem item in LRItems)
		{
			item.RefreshItem();
		}

		foreach (WeaponItem item in TItems)
		{
			item.RefreshItem();
		}
	}

	#endregion api code.

	#region MonoBehaviour CallBacks.

	private void LateUpdate()
	{
		// Deferred to LateUpdate so the default item and page are chosen once, after the first
		// frame. They run again only if UpdateComplete is cleared elsewhere.
		if (!UpdateComplete)
		{
			UpdateComplete = true;

			FindDefaultSelectedItem(false);
			SwitchPages(false);
		}
	}

	#endregion MonoBehaviour CallBacks.

	#region ccControl CallBacks, auto generated.

	/// <summary>
	/// Returns to GameScene, using LoadingScene for the transition.
	/// </summary>
	private void OnBackBtnClicked()
	{
		LoadingScene.GotoScene("GameScene", "LoadingScene");
	}

	#endregion

	#region other callback.

	public void RefreshCurrencyCount()
	{
		// Cash and diamond counts are formatted by KMHelper.KM before display.
		ccCashLabel_Text.text = KMHelper.KM(GameManager.getInstance().GetCashCount());
		ccDiamondLabel_Text.text = KMHelper.KM(GameManager.getInstance().GetDiamondCount());
	}

	/// <summary>
	/// Sends a UEvent_TrialCar tracking event whose only parameter is the shown car's key.
	/// </summary>
	private void EventTrial()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["key"] = mHostTemplate.car.key;
		GameManager.getInstance().Track("UEvent_TrialCar", parameters, null);
	}

	#endregion
}
