/*
 * Runs the car garage screen. The player pages through cars with arrows and sees whether the
 * selected car is unlocked, then unlocks it with reward ads or diamonds. Weapons come in three
 * slot groups keyed "FR", "LR" and "T", and the player can browse, equip and level them up. Scene
 * objects are found by name under this object on first use and cached in paired fields. Awake
 * registers the scene with GameManager, fills the three weapon scroll grids, picks the starting
 * car and weapon page, builds the page indicator and then calls AddCar. Each slot keeps a selected
 * item, previewed on mCar, apart from an equipped item, which is persisted through
 * CarStuffsHelper.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class CarScene : SceneBase
{
	/// <summary>
	/// Backing fields for the cc accessors. Each GameObject is looked up by name on first access,
	/// and its components are fetched from it and cached in the matching typed field.
	/// </summary>
	private GameObject mAttributeLayer;
	private RectTransform mAttributeLayer_RectTransform;
	private GameObject mBackBtn;
	private CustomButton mBackBtn_CustomButton;
	private GameObject mCAdsBtn;
	private CustomButton mCAdsBtn_CustomButton;
	private GameObject mCAdsBtnLabel;
	private Text mCAdsBtnLabel_Text;
	private GameObject mCanvas;
	private RectTransform mCanvas_RectTransform;
	private GameObject mCarPageLayer;
	private Transform mCarPageLayerTransform;
	private GameObject mCarRoot;
	private DOTweenAnimation mCarRoot_DOTweenAnimation;
	private GameWorldMap mCarRoot_GameWorldMap;
	private Transform mCarRoot_Transform;
	/// <summary>
	/// Both this and mCarRoot_Transform end up holding the CarRoot transform, because two separate
	/// accessors fill them independently.
	/// </summary>
	private Transform mCarRootTransform;
	private GameObject mCashLabel;
	private Text mCashLabel_Text;
	private GameObject mCDiamondBtn;
	private CustomButton mCDiamondBtn_CustomButton;
	private GameObject mCDiamondBtnLabel;
	private Text mCDiamondBtnLabel_Text;
	private GameObject mCGotBtn;
	private CustomButton mCGotBtn_CustomButton;
	private GameObject mCGotBtnLabel;
	private Text mCGotBtnLabel_Text;
	private GameObject mCUnlockAds;
	private GameObject mCUnlockAdsLabel;
	private Text mCUnlockAdsLabel_Text;
	private GameObject mCUnlockLevel;
	private GameObject mCUnlockLevelLabel;
	private Text mCUnlockLevelLabel_Text;
	private GameObject mCylinder001;
	private DOTweenAnimation mCylinder001_DOTweenAnimation;
	private Transform mCylinder001Transform;
	private GameObject mDiamondLabel;
	private Text mDiamondLabel_Text;
	private GameObject mEventSystem;
	private EventSystem mEventSystem_EventSystem;
	private StandaloneInputModule mEventSystem_StandaloneInputModule;
	private Transform mEventSystem_Transform;
	private Transform mEventSystemTransform;
	private GameObject mFRBtn;
	private CustomButton mFRBtn_CustomButton;
	private Image mFRBtn_Image;
	private GameObject mFRScrollLayer;
	private GameObject mFRScrollView;
	private ScrollRectSwapperGrid mFRScrollView_ScrollRectSwapperGrid;
	private GameObject mFullScreenEvent;
	private UGUIEvent mFullScreenEvent_UGUIEvent;
	private GameObject mGotLabel;
	private Text mGotLabel_Text;
	private GameObject mGSCountLabel;
	private Text mGSCountLabel_Text;
	private GameObject mGSCurPro;
	private Image mGSCurPro_Image;
	private GameObject mGSDownPro;
	private Image mGSDownPro_Image;
	private GameObject mGSNameLabel;
	private Text mGSNameLabel_Text;
	private GameObject mGSUpIcon;
	private Image mGSUpIcon_Image;
	private GameObject mGSUpPro;
	private Image mGSUpPro_Image;
	private GameObject mHPCountLabel;
	private Text mHPCountLabel_Text;
	private GameObject mHPCurPro;
	private Image mHPCurPro_Image;
	private GameObject mHPDownPro;
	private Image mHPDownPro_Image;
	private GameObject mHPNameLabel;
	private Text mHPNameLabel_Text;
	private GameObject mHPUpIcon;
	private Image mHPUpIcon_Image;
	private GameObject mHPUpPro;
	private Image mHPUpPro_Image;
	private GameObject mLRBtn;
	private CustomButton mLRBtn_CustomButton;
	private Image mLRBtn_Image;
	private GameObject mLRScrollLayer;
	private GameObject mLRScrollView;
	private ScrollRectSwapperGrid mLRScrollView_ScrollRectSwapperGrid;
	private GameObject mMainCamera;
	private Camera mMainCamera_Camera;
	private Transform mMainCamera_Transform;
	private Transform mMainCameraTransform;
	private GameObject mNameBg;
	private Transform mNameBgTransform;
	private GameObject mNameLabel;
	private Text mNameLabel_Text;
	private GameObject mPageBtnLayer;
	private GameObject mParticlePos;
	private Transform mParticlePos_Transform;
	private Transform mParticlePosTransform;
	private GameObject mStarLabel;
	private Text mStarLabel_Text;
	private GameObject mStarLayer;
	private GameObject mTBtn;
	private CustomButton mTBtn_CustomButton;
	private Image mTBtn_Image;
	private GameObject mTopLayer;
	private GameObject mTrialLabel;
	private Text mTrialLabel_Text;
	private GameObject mTScrollLayer;
	private GameObject mTScrollView;
	private ScrollRectSwapperGrid mTScrollView_ScrollRectSwapperGrid;
	private GameObject mUIRoot;
	private Transform mUIRootTransform;
	private GameObject mWeaponLayer;

	/// <summary>
	/// Number of cars, truncated from the GlobalTemplate "CarCount" value in Awake. selectIndex
	/// accepts only 1 through this value, and the page indicator gets one dot per car.
	/// </summary>
	private int mCount;
	/// <summary>
	/// 1-based index of the car on screen. Write it only through selectIndex so the range check and
	/// the CarIndexHelper write both apply.
	/// </summary>
	private int mSelectIndex;
	/// <summary>
	/// The car the player actually uses, as opposed to the one being browsed. It is read before
	/// browsing starts and written back to CarIndexHelper at the end of Awake and after an unlock.
	/// </summary>
	private int mTrueUseIndex;
	/// <summary>
	/// Car requested through GameManager.NewOpenCarIndex on entry, with 0 meaning none. It is
	/// cleared when the player pages manually, and until then the unlock handlers aim at this car.
	/// </summary>
	private int EnterByLocateCarIndex = 0;
	/// <summary>
	/// Weapon page on screen: 1 is the "LR" page, 2 the "T" page and 3 the "FR" page, matching the
	/// tab handlers and SwitchPages.
	/// </summary>
	private int PageIndexCur;
	/// <summary>
	/// Page shown before the last real switch. SwitchPages uses it to put that page's selection
	/// back on its equipped weapon.
	/// </summary>
	private int PageIndexPre;
	/// <summary>
	/// Local positions captured once in Awake, before anything else moves Cylinder001 or CarRoot.
	/// </summary>
	private Vector3 StateSavePosition;
	private Vector3 CarRootPosition;
	/// <summary>
	/// Upper bounds for the attribute bars, read from GlobalTemplate in Awake.
	/// </summary>
	private float AttributeMaxHP;
	private float AttributeMaxPower;
	private float EquippedHP;
	private float EquippedPower;
	private float mLastTouchScreenPosX;
	private GameObject LeftArrow;
	private GameObject RightArrow;
	/// <summary>
	/// One indicator image per car, created by InitCarPageLayer; entry i stands for car i + 1.
	/// </summary>
	private System.Collections.Generic.List<Image> mCarPageIndexImages = new System.Collections.Generic.List<Image>();
	/// <summary>
	/// Cells handed out by each grid's cell factory. FindDefaultSelectedItem scans these lists to
	/// find the equipped item of each slot.
	/// </summary>
	private System.Collections.Generic.List<WeaponItem> FRItems = new System.Collections.Generic.List<WeaponItem>();
	private System.Collections.Generic.List<WeaponItem> LRItems = new System.Collections.Generic.List<WeaponItem>();
	private System.Collections.Generic.List<WeaponItem> TItems = new System.Collections.Generic.List<WeaponItem>();
	/// <summary>
	/// Selected items drive the preview on mCar and the attribute display. They can differ from the
	/// equipped items below, which follow the choice persisted through CarStuffsHelper.
	/// </summary>
	private WeaponItem CurSelectFRItem;
	private WeaponItem CurSelectLRItem;
	private WeaponItem CurSelectTItem;
	private WeaponItem CurEquipFRItem;
	private WeaponItem CurEquipLRItem;
	private WeaponItem CurEquipTItem;
	private CarHost mCar;
	private GameObject mCarDefault;
	private HostTemplate mHostTemplate;
	private CarTemplate mCarTemplate;
	/// <summary>
	/// IsUnlockCar is true only when the car is also open. RefreshCarUnlockInfo recomputes both
	/// from mCarTemplate.
	/// </summary>
	private bool IsOpenCar;
	private bool IsUnlockCar;
	/// <summary>
	/// Set only in the open-but-locked branch of RefreshCarUnlockInfo. OnCGotBtnClicked reads the
	/// two ad counts to settle the stored count, and the diamond handler compares against
	/// DiamondCost.
	/// </summary>
	private int AdsNeedCount;
	private int AdsGotCount;
	private int DiamondCost;
	/// <summary>
	/// Set by the diamond handler just before it calls OnCGotBtnClicked, which reads it to take the
	/// buy path and then clears it.
	/// </summary>
	private bool UnlockCarByDiamond = false;
	private bool UpdateComplete = false;
	// Leaving a weapon page puts its selection back on the equipped weapon.
	private bool ResetSelectedItemToEquipItem = true;

	/// <summary>
	/// Component accessors cache the GetComponent result taken from the named object. Unity's
	/// overloaded == null treats a destroyed component as missing, so it would be fetched again.
	/// </summary>
	public DOTweenAnimation ccCylinder001_DOTweenAnimation
	{
		get
		{
			if (mCylinder001_DOTweenAnimation == null)
			{
				mCylinder001_DOTweenAnimation = this.ccCylinder001.GetComponent<DOTweenAnimation>();
			}
			return mCylinder001_DOTweenAnimation;
		}
	}

	/// <summary>
	/// Searches every child of this scene object by name on first access. Unity's bool test is
	/// false for null and for destroyed objects, so a missing result is searched for again on the
	/// next access.
	/// </summary>
	public GameObject ccMainCamera
	{
		get
		{
			if (!mMainCamera)
			{
				mMainCamera = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "MainCamera");
			}
			return mMainCamera;
		}
	}

	/// <summary>
	/// Goes through the GameObject accessor, so the name lookup runs first if it has not happened
	/// yet.
	/// </summary>
	public Transform ccMainCameraTransform
	{
		get
		{
			if (!mMainCameraTransform)
			{
				mMainCameraTransform = ccMainCamera.transform;
			}
			return mMainCameraTransform;
		}
	}

	public Transform ccMainCamera_Transform
	{
		get
		{
			if (mMainCamera_Transform == null)
			{
				mMainCamera_Transform = this.ccMainCamera.GetComponent<Transform>();
			}
			return mMainCamera_Transform;
		}
	}

	public Camera ccMainCamera_Camera
	{
		get
		{
			if (mMainCamera_Camera == null)
			{
				mMainCamera_Camera = this.ccMainCamera.GetComponent<Camera>();
			}
			return mMainCamera_Camera;
		}
	}

	public GameObject ccCarRoot
	{
		get
		{
			if (!mCarRoot)
			{
				mCarRoot = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CarRoot");
			}
			return mCarRoot;
		}
	}

	public Transform ccCarRootTransform
	{
		get
		{
			if (!mCarRootTransform)
			{
				mCarRootTransform = ccCarRoot.transform;
			}
			return mCarRootTransform;
		}
	}

	public Transform ccCarRoot_Transform
	{
		get
		{
			if (mCarRoot_Transform == null)
			{
				mCarRoot_Transform = this.ccCarRoot.GetComponent<Transform>();
			}
			return mCarRoot_Transform;
		}
	}

	/// <summary>
	/// Component taken from the same CarRoot object as the transform and tween accessors above.
	/// </summary>
	public GameWorldMap ccCarRoot_GameWorldMap
	{
		get
		{
			if (mCarRoot_GameWorldMap == null)
			{
				mCarRoot_GameWorldMap = this.ccCarRoot.GetComponent<GameWorldMap>();
			}
			return mCarRoot_GameWorldMap;
		}
	}

	public DOTweenAnimation ccCarRoot_DOTweenAnimation
	{
		get
		{
			if (mCarRoot_DOTweenAnimation == null)
			{
				mCarRoot_DOTweenAnimation = this.ccCarRoot.GetComponent<DOTweenAnimation>();
			}
			return mCarRoot_DOTweenAnimation;
		}
	}

	public GameObject ccParticlePos
	{
		get
		{
			if (!mParticlePos)
			{
				mParticlePos = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "ParticlePos");
			}
			return mParticlePos;
		}
	}

	public Transform ccParticlePosTransform
	{
		get
		{
			if (!mParticlePosTransform)
			{
				mParticlePosTransform = ccParticlePos.transform;
			}
			return mParticlePosTransform;
		}
	}

	public Transform ccParticlePos_Transform
	{
		get
		{
			if (mParticlePos_Transform == null)
			{
				mParticlePos_Transform = this.ccParticlePos.GetComponent<Transform>();
			}
			return mParticlePos_Transform;
		}
	}

	public GameObject ccEventSystem
	{
		get
		{
			if (!mEventSystem)
			{
				mEventSystem = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "EventSystem");
			}
			return mEventSystem;
		}
	}

	public Transform ccEventSystemTransform
	{
		get
		{
			if (!mEventSystemTransform)
			{
				mEventSystemTransform = ccEventSystem.transform;
			}
			return mEventSystemTransform;
		}
	}

	public Transform ccEventSystem_Transform
	{
		get
		{
			if (mEventSystem_Transform == null)
			{
				mEventSystem_Transform = this.ccEventSystem.GetComponent<Transform>();
			}
			return mEventSystem_Transform;
		}
	}

	public EventSystem ccEventSystem_EventSystem
	{
		get
		{
			if (mEventSystem_EventSystem == null)
			{
				mEventSystem_EventSystem = this.ccEventSystem.GetComponent<EventSystem>();
			}
			return mEventSystem_EventSystem;
		}
	}

	public StandaloneInputModule ccEventSystem_StandaloneInputModule
	{
		get
		{
			if (mEventSystem_StandaloneInputModule == null)
			{
				mEventSystem_StandaloneInputModule = this.ccEventSystem.GetComponent<StandaloneInputModule>();
			}
			return mEventSystem_StandaloneInputModule;
		}
	}

	public GameObject ccAttributeLayer
	{
		get
		{
			if (!mAttributeLayer)
			{
				mAttributeLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "AttributeLayer");
			}
			return mAttributeLayer;
		}
	}

	public RectTransform ccAttributeLayer_RectTransform
	{
		get
		{
			if (mAttributeLayer_RectTransform == null)
			{
				mAttributeLayer_RectTransform = this.ccAttributeLayer.GetComponent<RectTransform>();
			}
			return mAttributeLayer_RectTransform;
		}
	}

	public GameObject ccBackBtn
	{
		get
		{
			if (!mBackBtn)
			{
				mBackBtn = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "BackBtn");
			}
			return mBackBtn;
		}
	}

	public CustomButton ccBackBtn_CustomButton
	{
		get
		{
			if (mBackBtn_CustomButton == null)
			{
				mBackBtn_CustomButton = this.ccBackBtn.GetComponent<CustomButton>();
			}
			return mBackBtn_CustomButton;
		}
	}

	public GameObject ccCAdsBtn
	{
		get
		{
			if (!mCAdsBtn)
			{
				mCAdsBtn = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CAdsBtn");
			}
			return mCAdsBtn;
		}
	}

	public CustomButton ccCAdsBtn_CustomButton
	{
		get
		{
			if (mCAdsBtn_CustomButton == null)
			{
				mCAdsBtn_CustomButton = this.ccCAdsBtn.GetComponent<CustomButton>();
			}
			return mCAdsBtn_CustomButton;
		}
	}

	public GameObject ccCAdsBtnLabel
	{
		get
		{
			if (!mCAdsBtnLabel)
			{
				mCAdsBtnLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CAdsBtnLabel");
			}
			return mCAdsBtnLabel;
		}
	}

	public Text ccCAdsBtnLabel_Text
	{
		get
		{
			if (mCAdsBtnLabel_Text == null)
			{
				mCAdsBtnLabel_Text = this.ccCAdsBtnLabel.GetComponent<Text>();
			}
			return mCAdsBtnLabel_Text;
		}
	}

	public GameObject ccCanvas
	{
		get
		{
			if (!mCanvas)
			{
				mCanvas = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "Canvas");
			}
			return mCanvas;
		}
	}

	public RectTransform ccCanvas_RectTransform
	{
		get
		{
			if (mCanvas_RectTransform == null)
			{
				mCanvas_RectTransform = this.ccCanvas.GetComponent<RectTransform>();
			}
			return mCanvas_RectTransform;
		}
	}

	public GameObject ccCarPageLayer
	{
		get
		{
			if (!mCarPageLayer)
			{
				mCarPageLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CarPageLayer");
			}
			return mCarPageLayer;
		}
	}

	public Transform ccCarPageLayerTransform
	{
		get
		{
			if (!mCarPageLayerTransform)
			{
				mCarPageLayerTransform = ccCarPageLayer.transform;
			}
			return mCarPageLayerTransform;
		}
	}

	public GameObject ccCashLabel
	{
		get
		{
			if (!mCashLabel)
			{
				mCashLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CashLabel");
			}
			return mCashLabel;
		}
	}

	public Text ccCashLabel_Text
	{
		get
		{
			if (mCashLabel_Text == null)
			{
				mCashLabel_Text = this.ccCashLabel.GetComponent<Text>();
			}
			return mCashLabel_Text;
		}
	}

	public GameObject ccCDiamondBtn
	{
		get
		{
			if (!mCDiamondBtn)
			{
				mCDiamondBtn = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CDiamondBtn");
			}
			return mCDiamondBtn;
		}
	}

	public CustomButton ccCDiamondBtn_CustomButton
	{
		get
		{
			if (mCDiamondBtn_CustomButton == null)
			{
				mCDiamondBtn_CustomButton = this.ccCDiamondBtn.GetComponent<CustomButton>();
			}
			return mCDiamondBtn_CustomButton;
		}
	}

	public GameObject ccCDiamondBtnLabel
	{
		get
		{
			if (!mCDiamondBtnLabel)
			{
				mCDiamondBtnLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CDiamondBtnLabel");
			}
			return mCDiamondBtnLabel;
		}
	}

	public Text ccCDiamondBtnLabel_Text
	{
		get
		{
			if (mCDiamondBtnLabel_Text == null)
			{
				mCDiamondBtnLabel_Text = this.ccCDiamondBtnLabel.GetComponent<Text>();
			}
			return mCDiamondBtnLabel_Text;
		}
	}

	public GameObject ccCGotBtn
	{
		get
		{
			if (!mCGotBtn)
			{
				mCGotBtn = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CGotBtn");
			}
			return mCGotBtn;
		}
	}

	public CustomButton ccCGotBtn_CustomButton
	{
		get
		{
			if (mCGotBtn_CustomButton == null)
			{
				mCGotBtn_CustomButton = this.ccCGotBtn.GetComponent<CustomButton>();
			}
			return mCGotBtn_CustomButton;
		}
	}

	public GameObject ccCGotBtnLabel
	{
		get
		{
			if (!mCGotBtnLabel)
			{
				mCGotBtnLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CGotBtnLabel");
			}
			return mCGotBtnLabel;
		}
	}

	public Text ccCGotBtnLabel_Text
	{
		get
		{
			if (mCGotBtnLabel_Text == null)
			{
				mCGotBtnLabel_Text = this.ccCGotBtnLabel.GetComponent<Text>();
			}
			return mCGotBtnLabel_Text;
		}
	}

	public GameObject ccCUnlockAds
	{
		get
		{
			if (!mCUnlockAds)
			{
				mCUnlockAds = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CUnlockAds");
			}
			return mCUnlockAds;
		}
	}

	public GameObject ccCUnlockAdsLabel
	{
		get
		{
			if (!mCUnlockAdsLabel)
			{
				mCUnlockAdsLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CUnlockAdsLabel");
			}
			return mCUnlockAdsLabel;
		}
	}

	public Text ccCUnlockAdsLabel_Text
	{
		get
		{
			if (mCUnlockAdsLabel_Text == null)
			{
				mCUnlockAdsLabel_Text = this.ccCUnlockAdsLabel.GetComponent<Text>();
			}
			return mCUnlockAdsLabel_Text;
		}
	}

	public GameObject ccCUnlockLevel
	{
		get
		{
			if (!mCUnlockLevel)
			{
				mCUnlockLevel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CUnlockLevel");
			}
			return mCUnlockLevel;
		}
	}

	public GameObject ccCUnlockLevelLabel
	{
		get
		{
			if (!mCUnlockLevelLabel)
			{
				mCUnlockLevelLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "CUnlockLevelLabel");
			}
			return mCUnlockLevelLabel;
		}
	}

	public Text ccCUnlockLevelLabel_Text
	{
		get
		{
			if (mCUnlockLevelLabel_Text == null)
			{
				mCUnlockLevelLabel_Text = this.ccCUnlockLevelLabel.GetComponent<Text>();
			}
			return mCUnlockLevelLabel_Text;
		}
	}

	public GameObject ccCylinder001
	{
		get
		{
			if (!mCylinder001)
			{
				mCylinder001 = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "Cylinder001");
			}
			return mCylinder001;
		}
	}

	public Transform ccCylinder001Transform
	{
		get
		{
			if (!mCylinder001Transform)
			{
				mCylinder001Transform = ccCylinder001.transform;
			}
			return mCylinder001Transform;
		}
	}

	public GameObject ccDiamondLabel
	{
		get
		{
			if (!mDiamondLabel)
			{
				mDiamondLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "DiamondLabel");
			}
			return mDiamondLabel;
		}
	}

	public Text ccDiamondLabel_Text
	{
		get
		{
			if (mDiamondLabel_Text == null)
			{
				mDiamondLabel_Text = this.ccDiamondLabel.GetComponent<Text>();
			}
			return mDiamondLabel_Text;
		}
	}

	public GameObject ccFRBtn
	{
		get
		{
			if (!mFRBtn)
			{
				mFRBtn = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "FRBtn");
			}
			return mFRBtn;
		}
	}

	public CustomButton ccFRBtn_CustomButton
	{
		get
		{
			if (mFRBtn_CustomButton == null)
			{
				mFRBtn_CustomButton = this.ccFRBtn.GetComponent<CustomButton>();
			}
			return mFRBtn_CustomButton;
		}
	}

	/// <summary>
	/// SwitchPages swaps this sprite and resizes it to mark whether the "FR" tab is active.
	/// </summary>
	public Image ccFRBtn_Image
	{
		get
		{
			if (mFRBtn_Image == null)
			{
				mFRBtn_Image = this.ccFRBtn.GetComponent<Image>();
			}
			return mFRBtn_Image;
		}
	}

	public GameObject ccFRScrollLayer
	{
		get
		{
			if (!mFRScrollLayer)
			{
				mFRScrollLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "FRScrollLayer");
			}
			return mFRScrollLayer;
		}
	}

	public GameObject ccFRScrollView
	{
		get
		{
			if (!mFRScrollView)
			{
				mFRScrollView = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "FRScrollView");
			}
			return mFRScrollView;
		}
	}

	/// <summary>
	/// Each of the three grids holds one weapon list. Awake adds its data, hooks its cell factory
	/// and then runs ExecuteUpdate, in that order.
	/// </summary>
	public ScrollRectSwapperGrid ccFRScrollView_ScrollRectSwapperGrid
	{
		get
		{
			if (mFRScrollView_ScrollRectSwapperGrid == null)
			{
				mFRScrollView_ScrollRectSwapperGrid = this.ccFRScrollView.GetComponent<ScrollRectSwapperGrid>();
			}
			return mFRScrollView_ScrollRectSwapperGrid;
		}
	}

	public GameObject ccFullScreenEvent
	{
		get
		{
			if (!mFullScreenEvent)
			{
				mFullScreenEvent = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "FullScreenEvent");
			}
			return mFullScreenEvent;
		}
	}

	/// <summary>
	/// Awake hooks onPointerDown of this component to OnTouchScreenBegin.
	/// </summary>
	public UGUIEvent ccFullScreenEvent_UGUIEvent
	{
		get
		{
			if (mFullScreenEvent_UGUIEvent == null)
			{
				mFullScreenEvent_UGUIEvent = this.ccFullScreenEvent.GetComponent<UGUIEvent>();
			}
			return mFullScreenEvent_UGUIEvent;
		}
	}

	public GameObject ccGotLabel
	{
		get
		{
			if (!mGotLabel)
			{
				mGotLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "GotLabel");
			}
			return mGotLabel;
		}
	}

	public Text ccGotLabel_Text
	{
		get
		{
			if (mGotLabel_Text == null)
			{
				mGotLabel_Text = this.ccGotLabel.GetComponent<Text>();
			}
			return mGotLabel_Text;
		}
	}

	public GameObject ccGSCountLabel
	{
		get
		{
			if (!mGSCountLabel)
			{
				mGSCountLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "GSCountLabel");
			}
			return mGSCountLabel;
		}
	}

	public Text ccGSCountLabel_Text
	{
		get
		{
			if (mGSCountLabel_Text == null)
			{
				mGSCountLabel_Text = this.ccGSCountLabel.GetComponent<Text>();
			}
			return mGSCountLabel_Text;
		}
	}

	public GameObject ccGSCurPro
	{
		get
		{
			if (!mGSCurPro)
			{
				mGSCurPro = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "GSCurPro");
			}
			return mGSCurPro;
		}
	}

	public Image ccGSCurPro_Image
	{
		get
		{
			if (mGSCurPro_Image == null)
			{
				mGSCurPro_Image = this.ccGSCurPro.GetComponent<Image>();
			}
			return mGSCurPro_Image;
		}
	}

	public GameObject ccGSDownPro
	{
		get
		{
			if (!mGSDownPro)
			{
				mGSDownPro = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "GSDownPro");
			}
			return mGSDownPro;
		}
	}

	public Image ccGSDownPro_Image
	{
		get
		{
			if (mGSDownPro_Image == null)
			{
				mGSDownPro_Image = this.ccGSDownPro.GetComponent<Image>();
			}
			return mGSDownPro_Image;
		}
	}

	public GameObject ccGSNameLabel
	{
		get
		{
			if (!mGSNameLabel)
			{
				mGSNameLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "GSNameLabel");
			}
			return mGSNameLabel;
		}
	}

	public Text ccGSNameLabel_Text
	{
		get
		{
			if (mGSNameLabel_Text == null)
			{
				mGSNameLabel_Text = this.ccGSNameLabel.GetComponent<Text>();
			}
			return mGSNameLabel_Text;
		}
	}

	public GameObject ccGSUpIcon
	{
		get
		{
			if (!mGSUpIcon)
			{
				mGSUpIcon = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "GSUpIcon");
			}
			return mGSUpIcon;
		}
	}

	public Image ccGSUpIcon_Image
	{
		get
		{
			if (mGSUpIcon_Image == null)
			{
				mGSUpIcon_Image = this.ccGSUpIcon.GetComponent<Image>();
			}
			return mGSUpIcon_Image;
		}
	}

	public GameObject ccGSUpPro
	{
		get
		{
			if (!mGSUpPro)
			{
				mGSUpPro = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "GSUpPro");
			}
			return mGSUpPro;
		}
	}

	public Image ccGSUpPro_Image
	{
		get
		{
			if (mGSUpPro_Image == null)
			{
				mGSUpPro_Image = this.ccGSUpPro.GetComponent<Image>();
			}
			return mGSUpPro_Image;
		}
	}

	public GameObject ccHPCountLabel
	{
		get
		{
			if (!mHPCountLabel)
			{
				mHPCountLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "HPCountLabel");
			}
			return mHPCountLabel;
		}
	}

	public Text ccHPCountLabel_Text
	{
		get
		{
			if (mHPCountLabel_Text == null)
			{
				mHPCountLabel_Text = this.ccHPCountLabel.GetComponent<Text>();
			}
			return mHPCountLabel_Text;
		}
	}

	public GameObject ccHPCurPro
	{
		get
		{
			if (!mHPCurPro)
			{
				mHPCurPro = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "HPCurPro");
			}
			return mHPCurPro;
		}
	}

	public Image ccHPCurPro_Image
	{
		get
		{
			if (mHPCurPro_Image == null)
			{
				mHPCurPro_Image = this.ccHPCurPro.GetComponent<Image>();
			}
			return mHPCurPro_Image;
		}
	}

	public GameObject ccHPDownPro
	{
		get
		{
			if (!mHPDownPro)
			{
				mHPDownPro = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "HPDownPro");
			}
			return mHPDownPro;
		}
	}

	public Image ccHPDownPro_Image
	{
		get
		{
			if (mHPDownPro_Image == null)
			{
				mHPDownPro_Image = this.ccHPDownPro.GetComponent<Image>();
			}
			return mHPDownPro_Image;
		}
	}

	public GameObject ccHPNameLabel
	{
		get
		{
			if (!mHPNameLabel)
			{
				mHPNameLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "HPNameLabel");
			}
			return mHPNameLabel;
		}
	}

	public Text ccHPNameLabel_Text
	{
		get
		{
			if (mHPNameLabel_Text == null)
			{
				mHPNameLabel_Text = this.ccHPNameLabel.GetComponent<Text>();
			}
			return mHPNameLabel_Text;
		}
	}

	public GameObject ccHPUpIcon
	{
		get
		{
			if (!mHPUpIcon)
			{
				mHPUpIcon = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "HPUpIcon");
			}
			return mHPUpIcon;
		}
	}

	public Image ccHPUpIcon_Image
	{
		get
		{
			if (mHPUpIcon_Image == null)
			{
				mHPUpIcon_Image = this.ccHPUpIcon.GetComponent<Image>();
			}
			return mHPUpIcon_Image;
		}
	}

	public GameObject ccHPUpPro
	{
		get
		{
			if (!mHPUpPro)
			{
				mHPUpPro = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "HPUpPro");
			}
			return mHPUpPro;
		}
	}

	public Image ccHPUpPro_Image
	{
		get
		{
			if (mHPUpPro_Image == null)
			{
				mHPUpPro_Image = this.ccHPUpPro.GetComponent<Image>();
			}
			return mHPUpPro_Image;
		}
	}

	public GameObject ccLRBtn
	{
		get
		{
			if (!mLRBtn)
			{
				mLRBtn = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "LRBtn");
			}
			return mLRBtn;
		}
	}

	public CustomButton ccLRBtn_CustomButton
	{
		get
		{
			if (mLRBtn_CustomButton == null)
			{
				mLRBtn_CustomButton = this.ccLRBtn.GetComponent<CustomButton>();
			}
			return mLRBtn_CustomButton;
		}
	}

	public Image ccLRBtn_Image
	{
		get
		{
			if (mLRBtn_Image == null)
			{
				mLRBtn_Image = this.ccLRBtn.GetComponent<Image>();
			}
			return mLRBtn_Image;
		}
	}

	public GameObject ccLRScrollLayer
	{
		get
		{
			if (!mLRScrollLayer)
			{
				mLRScrollLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "LRScrollLayer");
			}
			return mLRScrollLayer;
		}
	}

	public GameObject ccLRScrollView
	{
		get
		{
			if (!mLRScrollView)
			{
				mLRScrollView = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "LRScrollView");
			}
			return mLRScrollView;
		}
	}

	public ScrollRectSwapperGrid ccLRScrollView_ScrollRectSwapperGrid
	{
		get
		{
			if (mLRScrollView_ScrollRectSwapperGrid == null)
			{
				mLRScrollView_ScrollRectSwapperGrid = this.ccLRScrollView.GetComponent<ScrollRectSwapperGrid>();
			}
			return mLRScrollView_ScrollRectSwapperGrid;
		}
	}

	public GameObject ccNameBg
	{
		get
		{
			if (!mNameBg)
			{
				mNameBg = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "NameBg");
			}
			return mNameBg;
		}
	}

	public Transform ccNameBgTransform
	{
		get
		{
			if (!mNameBgTransform)
			{
				mNameBgTransform = ccNameBg.transform;
			}
			return mNameBgTransform;
		}
	}

	public GameObject ccNameLabel
	{
		get
		{
			if (!mNameLabel)
			{
				mNameLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "NameLabel");
			}
			return mNameLabel;
		}
	}

	public Text ccNameLabel_Text
	{
		get
		{
			if (mNameLabel_Text == null)
			{
				mNameLabel_Text = this.ccNameLabel.GetComponent<Text>();
			}
			return mNameLabel_Text;
		}
	}

	public GameObject ccPageBtnLayer
	{
		get
		{
			if (!mPageBtnLayer)
			{
				mPageBtnLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "PageBtnLayer");
			}
			return mPageBtnLayer;
		}
	}

	public GameObject ccStarLabel
	{
		get
		{
			if (!mStarLabel)
			{
				mStarLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "StarLabel");
			}
			return mStarLabel;
		}
	}

	public Text ccStarLabel_Text
	{
		get
		{
			if (mStarLabel_Text == null)
			{
				mStarLabel_Text = this.ccStarLabel.GetComponent<Text>();
			}
			return mStarLabel_Text;
		}
	}

	public GameObject ccStarLayer
	{
		get
		{
			if (!mStarLayer)
			{
				mStarLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "StarLayer");
			}
			return mStarLayer;
		}
	}

	public GameObject ccTBtn
	{
		get
		{
			if (!mTBtn)
			{
				mTBtn = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "TBtn");
			}
			return mTBtn;
		}
	}

	public CustomButton ccTBtn_CustomButton
	{
		get
		{
			if (mTBtn_CustomButton == null)
			{
				mTBtn_CustomButton = this.ccTBtn.GetComponent<CustomButton>();
			}
			return mTBtn_CustomButton;
		}
	}

	public Image ccTBtn_Image
	{
		get
		{
			if (mTBtn_Image == null)
			{
				mTBtn_Image = this.ccTBtn.GetComponent<Image>();
			}
			return mTBtn_Image;
		}
	}

	/// <summary>
	/// Parent of the "&lt;name&gt;Flag" objects that RefreshFlag switches between default and item
	/// icons.
	/// </summary>
	public GameObject ccTopLayer
	{
		get
		{
			if (!mTopLayer)
			{
				mTopLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "TopLayer");
			}
			return mTopLayer;
		}
	}

	public GameObject ccTrialLabel
	{
		get
		{
			if (!mTrialLabel)
			{
				mTrialLabel = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "TrialLabel");
			}
			return mTrialLabel;
		}
	}

	public Text ccTrialLabel_Text
	{
		get
		{
			if (mTrialLabel_Text == null)
			{
				mTrialLabel_Text = this.ccTrialLabel.GetComponent<Text>();
			}
			return mTrialLabel_Text;
		}
	}

	public GameObject ccTScrollLayer
	{
		get
		{
			if (!mTScrollLayer)
			{
				mTScrollLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "TScrollLayer");
			}
			return mTScrollLayer;
		}
	}

	public GameObject ccTScrollView
	{
		get
		{
			if (!mTScrollView)
			{
				mTScrollView = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "TScrollView");
			}
			return mTScrollView;
		}
	}

	public ScrollRectSwapperGrid ccTScrollView_ScrollRectSwapperGrid
	{
		get
		{
			if (mTScrollView_ScrollRectSwapperGrid == null)
			{
				mTScrollView_ScrollRectSwapperGrid = this.ccTScrollView.GetComponent<ScrollRectSwapperGrid>();
			}
			return mTScrollView_ScrollRectSwapperGrid;
		}
	}

	public GameObject ccUIRoot
	{
		get
		{
			if (!mUIRoot)
			{
				mUIRoot = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "UIRoot");
			}
			return mUIRoot;
		}
	}

	public Transform ccUIRootTransform
	{
		get
		{
			if (!mUIRootTransform)
			{
				mUIRootTransform = ccUIRoot.transform;
			}
			return mUIRootTransform;
		}
	}

	/// <summary>
	/// RefreshCarUnlockInfo shows this layer, together with the page buttons, only while the
	/// selected car is unlocked.
	/// </summary>
	public GameObject ccWeaponLayer
	{
		get
		{
			if (!mWeaponLayer)
			{
				mWeaponLayer = YHUtils.FindGameObjectByNameInAllChildren(gameObject, "WeaponLayer");
			}
			return mWeaponLayer;
		}
	}

	/// <summary>
	/// Values outside 1..mCount are ignored and the old index is kept; with mCount 4, setting 0 or
	/// 5 changes nothing. Every accepted value is written through CarIndexHelper.SetUsed, so plain
	/// browsing overwrites the stored used car until mTrueUseIndex is written back.
	/// </summary>
	private int selectIndex
	{
		get
		{
			return mSelectIndex;
		}
		set
		{
			if (value < 1 || value > mCount)
				return;
			mSelectIndex = value;
			CarIndexHelper.SetUsed(mSelectIndex);
		}
	}

	// Unity Message
	protected override void Awake()
	{
		base.Awake();
		// Registers this as the active car scene on the shared GameManager and clears its game
		// scene reference.
		GameManager.getInstance().SetCarScene(this);
		GameManager.getInstance().SetGameScene(null);

		// Localizes every child Text whose object name begins with "@", using that object name as
		// the StringTemplate key.
		Text[] texts = GetComponentsInChildren<Text>();
		foreach (Text text in texts)
		{
			if (text.name.StartsWith("@"))
			{
				text.text = StringTemplate.Tem(text.name).text;
			}
		}

		// Captured here, before the car is added or any tween runs, so these hold the layout
		// positions.
		StateSavePosition = ccCylinder001Transform.localPosition;
		CarRootPosition = ccCarRootTransform.localPosition; 

		AttributeMaxHP = GlobalTemplate.Tem("AttributeMaxHP").value;
		AttributeMaxPower = GlobalTemplate.Tem("AttributeMaxPower").value;

		// The template value is a float and the cast truncates it, so 6.9 would give 6 cars.
		mCount = (int)GlobalTemplate.Tem("CarCount").value;

		// Tab, back and unlock buttons are wired once here; Awake runs once per scene instance, so
		// the handlers are not added twice.
		ccFullScreenEvent_UGUIEvent.onPointerDown += OnTouchScreenBegin;

		ccFRBtn_CustomButton.onClick += OnFRBtnClicked;
		ccLRBtn_CustomButton.onClick += OnLRBtnClicked;
		ccTBtn_CustomButton.onClick += OnTBtnClicked;

		ccBackBtn_CustomButton.onClick += OnBackBtnClicked;

		ccCDiamondBtn_CustomButton.onClick += OnCDiamondBtnClicked;
		ccCAdsBtn_CustomButton.onClick += onCAdsBtnClicked;
		ccCGotBtn_CustomButton.onClick += OnCGotBtnClicked;

		// Fixed localized captions for the two attribute rows and the star label.
		ccGSNameLabel_Text.text = StringTemplate.Tem("@2007").text;
		ccHPNameLabel_Text.text = StringTemplate.Tem("@2008").text;
		ccStarLabel_Text.text = StringTemplate.Tem("@2009").text;


		// Currency labels are filled before the car or weapons are shown.
		RefreshCurrencyCount ();

		// Starts on the "LR" page with PageIndexPre equal to PageIndexCur, so no page counts as
		// left yet.
		PageIndexCur = 1;
		PageIndexPre = 1;
		// Adds each "FR" weapon info to its grid; cells for these are only built once
		// ExecuteUpdate runs.
		foreach (WInfo item in ItemManager.Instance.wfrInfos)
		{
			ccFRScrollView_ScrollRectSwapperGrid.Add(item, true);
		}
		// The cell factory is hooked after the data is added and before ExecuteUpdate, so cells
		// created by the update register in FRItems/LRItems/TItems.
		ccFRScrollView_ScrollRectSwapperGrid.onCreateCellItem += CreateFRItem;
		ccFRScrollView_ScrollRectSwapperGrid.ExecuteUpdate ();
		foreach (WInfo item in ItemManager.Instance.wlrInfos)
		{
			ccLRScrollView_ScrollRectSwapperGrid.Add(item, true);
		}
		ccLRScrollView_ScrollRectSwapperGrid.onCreateCellItem += CreateLRItem;
		ccLRScrollView_ScrollRectSwapperGrid.ExecuteUpdate ();
		foreach (WInfo item in ItemManager.Instance.wtInfos)
		{
			ccTScrollView_ScrollRectSwapperGrid.Add(item, true);
		}
		ccTScrollView_ScrollRectSwapperGrid.onCreateCellItem += CreateTItem;
		ccTScrollView_ScrollRectSwapperGrid.ExecuteUpdate ();

		// Read before selectIndex is first assigned, because the setter overwrites the stored used
		// car.
		mTrueUseIndex = CarIndexHelper.GetUsed(false);

		// A positive NewOpenCarIndex opens the screen on that car and is reset to 0 so it applies
		// only once. If it falls outside 1..mCount, the setter ignores it.
		if (GameManager.getInstance ().NewOpenCarIndex > 0) {
			EnterByLocateCarIndex = GameManager.getInstance ().NewOpenCarIndex;
			selectIndex = EnterByLocateCarIndex;
			GameManager.getInstance ().NewOpenCarIndex = 0;
		} else {
			selectIndex = mTrueUseIndex;
		}

		// A pending weapon trial chooses the starting page from its slot: 0 opens page 3, 1 opens
		// page 1 and 2 opens page 2, while any other slot keeps page 1. The trial is cleared
		// afterwards.
		if (GameManager.getInstance ().NewWeaponTrial != null) {
			if (GameManager.getInstance ().NewWeaponTrial.Slot == 0) {
				PageIndexCur = 3;
			} else if (GameManager.getInstance ().NewWeaponTrial.Slot == 1) {
				PageIndexCur = 1;
			} else if (GameManager.getInstance ().NewWeaponTrial.Slot == 2) {
				PageIndexCur = 2;
			}
			GameManager.getInstance ().NewWeaponTrial = null;
		}

		// The indicator objects must exist before RefreshCarPageLayer reads them. Passing false
		// keeps EnterByLocateCarIndex for the unlock handlers.
		InitCarPageLayer ();
		RefreshCarPageLayer (false);

		AddCar (false);
		// Restores the car actually in use, since the selectIndex assignments above wrote the
		// browsed one.
		CarIndexHelper.SetUsed(mTrueUseIndex);
	}

	/// <summary>
	/// Builds the page indicator as children of CarPageLayer in this sibling order: left arrow, one
	/// dot per car, right arrow. It also hooks the arrow clicks. Because it appends to
	/// mCarPageIndexImages, it is meant to run once per scene, and a second call would add a second
	/// row of dots.
	/// </summary>
	private void InitCarPageLayer()
	{
		LeftArrow = YHUtils.Instantiate("UI/Prefabs/CarScene/CarPageArrow", ccCarPageLayerTransform);
		LeftArrow.GetComponent<Image>().sprite = UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, "store_slide_left");
		LeftArrow.GetComponent<CustomButton>().onClick += OnLeftArrowClicked;

		Image tImage = null;
		for (int i = 0; i < mCount; i++)
		{
			tImage = YHUtils.Instantiate("UI/Prefabs/CarScene/CarPageIndex", ccCarPageLayerTransform).GetComponent<Image>();
			mCarPageIndexImages.Add(tImage);
		}

		RightArrow = YHUtils.Instantiate("UI/Prefabs/CarScene/CarPageArrow", ccCarPageLayerTransform);
		RightArrow.GetComponent<Image>().sprite = UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, "store_slide_right");
		RightArrow.GetComponent<CustomButton>().onClick += OnRightArrowClicked;
	}

	private void RefreshCarPageLayer(bool isManual)
	{
		for (int i = 0; i < mCarPageIndexImages.Count; i++)
		{
			// Turns on the "cover" child only on the dot for the selected car, so selectIndex 3
			// lights entry 2.
			YHUtils.FindGameObjectByName(mCarPageIndexImages[i].gameObject, "cover").SetActive(selectIndex == (i + 1));
		}

		// An arrow at the end of the range is hidden with alpha 0 and stops taking raycasts, so it
		// can't be clicked. With mCount 5 and selectIndex 5, only the left arrow shows; with a
		// single car, neither arrow shows.
		LeftArrow.GetComponent<CanvasGroup>().alpha = selectIndex > 1 ? 1 : 0;
		LeftArrow.GetComponent<Image>().raycastTarget = selectIndex > 1;

		RightArrow.GetComponent<CanvasGroup>().alpha = selectIndex < mCount ? 1 : 0;;
		RightArrow.GetComponent<Image>().raycastTarget = selectIndex < mCount;

		// A page change made by the player drops the entry car, so later unlocks and trials target
		// the car on screen.
		if (isManual && EnterByLocateCarIndex > 0)
			EnterByLocateCarIndex = 0;
	}

	private void OnLeftArrowClicked()
	{
		// Decrements through the setter, so at car 1 the index stays at 1; ChangeCarPage still
		// runs either way.
		selectIndex--;
		ChangeCarPage();
	}

	private void OnRightArrowClicked()
	{
		// At car mCount the setter rejects the increment and the index stays, but ChangeCarPage
		// still runs.
		selectIndex++;
		ChangeCarPage ();
	}

	/// <summary>
	/// Cell factory for the "FR" grid. Each new cell is wired to the scene's select, equip and
	/// level-up handlers and recorded in FRItems. The "LR" and "T" factories below differ only in
	/// the list they fill.
	/// </summary>
	private GameObject CreateFRItem()
	{
		WeaponItem tItem = WeaponItem.Create (this);
		tItem.SelectCallback += OnWeaponItemSelected;
		tItem.EquipCallback += OnWeaponItemEquipped;
		tItem.LevelUpCallback += WeaponLevelUpCallback;
		FRItems.Add (tItem);
		return tItem.gameObject;
	}

	private GameObject CreateLRItem()
	{
		WeaponItem tItem = WeaponItem.Create (this);
		tItem.SelectCallback += OnWeaponItemSelected;
		tItem.EquipCallback += OnWeaponItemEquipped;
		tItem.LevelUpCallback += WeaponLevelUpCallback;
		LRItems.Add (tItem);
		return tItem.gameObject;
	}

	private GameObject CreateTItem()
	{
		WeaponItem tItem = WeaponItem.Create (this);
		tItem.SelectCallback += OnWeaponItemSelected;
		tItem.EquipCallback += OnWeaponItemEquipped;
		tItem.LevelUpCallback += WeaponLevelUpCallback;
		TItems.Add (tItem);
		return tItem.gameObject;
	}

	private void RefreshFlag(WeaponItem item, string name)
	{
		// Looks up "<name>Flag" under TopLayer (for example "FRFlag") and its Icon and DefaultIcon
		// children. Callers pass the item's mType as name, or the slot code when there is no item.
		GameObject tFlag = YHUtils.FindGameObjectByName(ccTopLayer, string.Format("{0}Flag", name));
		GameObject tIcon = YHUtils.FindGameObjectByName(tFlag, "Icon");
		GameObject tDefaultIcon = YHUtils.FindGameObjectByName(tFlag, "DefaultIcon");	

		// The default icon shows when no item is equipped or the car is still locked, so a locked
		// car never shows weapon icons.
		bool showDefaultIcon = (item == null) || !IsUnlockCar;

		tDefaultIcon.SetActive(showDefaultIcon);
		tIcon.SetActive(!showDefaultIcon);

		if (!showDefaultIcon)
		{			
			tIcon.GetComponent<Image> ().sprite = UGUIAtlas.GetSprite (UGUIAtlas.AtlasType.Icons, item.IconName);
		}
	}

	/// <summary>
	/// Rebuilds each slot's selection from the items' IsEquip state, making every equipped item
	/// both the selected and the equipped one, then updates the three flags.
	/// </summary>
	private void FindDefaultSelectedItem(bool refreshAll)
	{
		// With refreshAll, the old selections are cleared and every item is redrawn first. Without
		// it, a slot with no equipped item keeps its previous references.
		if (refreshAll)
		{
			if (CurSelectFRItem)
				CurSelectFRItem.SetSelected (false);
			if (CurSelectLRItem)
				CurSelectLRItem.SetSelected (false);
			if (CurSelectTItem)
				CurSelectTItem.SetSelected (false);
			CurSelectFRItem = null;
			CurSelectLRItem = null;
			CurSelectTItem = null;
			CurEquipFRItem = null;
			CurEquipLRItem = null;
			CurEquipTItem = null;
		}
		foreach (WeaponItem item in FRItems)
		{
			if (refreshAll)
				item.RefreshItem ();
			// If several items in a list report IsEquip, each is marked selected, and the last one
			// in list order is kept in the fields.
			if (item.IsEquip)
			{
				CurSelectFRItem = item;
				CurEquipFRItem = item;
				CurSelectFRItem.SetSelected (true);
				CurSelectFRItem.RefreshItem ();
			}
		}
		foreach (WeaponItem item in LRItems)
		{
			if (refreshAll)
				item.RefreshItem ();
			if (item.IsEquip)
			{
				CurSelectLRItem = item;
				CurEquipLRItem = item;
				CurSelectLRItem.SetSelected (true);
				CurSelectLRItem.RefreshItem ();
			}
		}
		foreach (WeaponItem item in TItems)
		{
			if (refreshAll)
				item.RefreshItem ();
			if (item.IsEquip)
			{
				CurSelectTItem = item;
				CurEquipTItem = item;
				CurSelectTItem.SetSelected (true);
				CurSelectTItem.RefreshItem ();
			}
		}
		// Flags are updated only after all three lists are scanned, so each flag reflects the
		// final equipped item of its slot.
		RefreshFlag (CurEquipFRItem, CurEquipFRItem ? CurEquipFRItem.mType : "FR");
		RefreshFlag (CurEquipLRItem, CurEquipLRItem ? CurEquipLRItem.mType : "LR");
		RefreshFlag (CurEquipTItem, CurEquipTItem ? CurEquipTItem.mType : "T");
	}

	/// <summary>
	/// Moves a slot's selection to the given item and redraws both the old and the new item. It
	/// then previews the weapon on mCar by index and type and refreshes the attribute display. mCar
	/// is used without a check, so it must exist before any selection. An unknown type changes no
	/// slot but still refreshes the attributes.
	/// </summary>
	private void OnWeaponItemSelected(WeaponItem item, string type)
	{
		if (type == "FR")
		{
			// Selecting the already selected item deselects and reselects it, so it ends up
			// selected.
			if (CurSelectFRItem)
			{
				CurSelectFRItem.SetSelected (false);
				CurSelectFRItem.RefreshItem ();
				CurSelectFRItem = item;
				CurSelectFRItem.SetSelected (true);
				CurSelectFRItem.RefreshItem ();
			}
			else
			{
				CurSelectFRItem = item;
				CurSelectFRItem.SetSelected (true);
				CurSelectFRItem.RefreshItem ();
			}
			mCar.RefreshWeapon (CurSelectFRItem.mIndex, CurSelectFRItem.mType);
		}
		else if (type == "LR")
		{
			if (CurSelectLRItem)
			{
				CurSelectLRItem.SetSelected (false);
				CurSelectLRItem.RefreshItem ();
				CurSelectLRItem = item;
				CurSelectLRItem.SetSelected (true);
				CurSelectLRItem.RefreshItem ();
			}
			else
			{
				CurSelectLRItem = item;
				CurSelectLRItem.SetSelected (true);
				CurSelectLRItem.RefreshItem ();
			}
			mCar.RefreshWeapon (CurSelectLRItem.mIndex, CurSelectLRItem.mType);
		}
		else if (type == "T")
		{
			if (CurSelectTItem)
			{
				CurSelectTItem.SetSelected (false);
				CurSelectTItem.RefreshItem ();
				CurSelectTItem = item;
				CurSelectTItem.SetSelected (true);
				CurSelectTItem.RefreshItem ();
			}
			else
			{
				CurSelectTItem = item;
				CurSelectTItem.SetSelected (true);
				CurSelectTItem.RefreshItem ();
			}
			mCar.RefreshWeapon (CurSelectTItem.mIndex, CurSelectTItem.mType);
		}
		RefreshAttributeLayer ();
	}

	/// <summary>
	/// Persists the item as the slot's used weapon and redraws the previous and new equipped items.
	/// It then updates the slot flag, the button tracking and the attributes. The selected item is
	/// left unchanged.
	/// </summary>
	private void OnWeaponItemEquipped(WeaponItem item, string type)
	{
		if (type == "FR")
		{
			CarStuffsHelper.SetUsedFR(item.mIndex);
			// The previous item is redrawn after the persisted choice has changed, so it can show
			// itself as no longer equipped.
			if (CurEquipFRItem)
				CurEquipFRItem.RefreshItem ();
			CurEquipFRItem = item;
			CurEquipFRItem.RefreshItem ();
			RefreshFlag (CurEquipFRItem, CurEquipFRItem.mType);
		}
		else if (type == "LR")
		{
			CarStuffsHelper.SetUsedLR(item.mIndex);
			if (CurEquipLRItem)
				CurEquipLRItem.RefreshItem ();
			CurEquipLRItem = item;
			CurEquipLRItem.RefreshItem ();
			RefreshFlag (CurEquipLRItem, CurEquipLRItem.mType);
		}
		else if (type == "T")
		{
			CarStuffsHelper.SetUsedT(item.mIndex);
			if (CurEquipTItem)
				CurEquipTItem.RefreshItem ();
			CurEquipTItem = item;
			CurEquipTItem.RefreshItem ();
			RefreshFlag (CurEquipTItem, CurEquipTItem.mType);
		}
		ItemsButtonShowTrack ();

		// Attributes are rebuilt from the new equipped set before the equip sound plays.
		ReinitAttributeLayer(false);
		SampleSound2D.PlayEffect ("1011");
	}

	private void OnFRBtnClicked()
	{
		// A click on the active tab does nothing, so PageIndexPre only moves on a real switch, and
		// SwitchPages never sees the same page as the one left.
		if (PageIndexCur != 3)
		{
			PageIndexPre = PageIndexCur;
			PageIndexCur = 3;
			SwitchPages (true);
		}
	}

	private void OnLRBtnClicked()
	{
		if (PageIndexCur != 1)
		{
			PageIndexPre = PageIndexCur;
			PageIndexCur = 1;
			SwitchPages (true);
		}
	}

	private void OnTBtnClicked()
	{
		if (PageIndexCur != 2)
		{
			PageIndexPre = PageIndexCur;
			PageIndexCur = 2;
			SwitchPages (true);
		}
	}

	/// <summary>
	/// An "FR" upgrade raises both the front and rear weapon levels on mCar, "LR" raises left and
	/// right, and "T" raises the top. Then the attributes are rebuilt, a sound plays and a
	/// "levelup" effect plays at ParticlePos.
	/// </summary>
	private void WeaponLevelUpCallback(WeaponItem item, string type)
	{
		if (type == "FR")
		{
			mCar.AddWeaponLevelFront();
			mCar.AddWeaponLevelRear();
		}
		else if (type == "LR")
		{
			mCar.AddWeaponLevelLeft();
			mCar.AddWeaponLevelRight();
		}
		else if (type == "T")
		{
			mCar.AddWeaponLevelTop();
		}
		ReinitAttributeLayer (false);
		SampleSound2D.PlayEffect ("1012");
		GameManager.getInstance().PlayITOEffect ("levelup", ccParticlePosTransform, 3);
	}

	private void SwitchPages(bool needSound)
	{
		// The active tab gets "store_select_1" and the others "store_select_2". SetNativeSize
		// resizes each button to its new sprite.
		ccFRBtn_Image.sprite = UGUIAtlas.GetSprite (UGUIAtlas.AtlasType.Game, PageIndexCur == 3 ? "store_select_1" : "store_select_2");
		ccFRBtn_Image.SetNativeSize ();

		ccLRBtn_Image.sprite = UGUIAtlas.GetSprite (UGUIAtlas.AtlasType.Game, PageIndexCur == 1 ? "store_select_1" : "store_select_2");
		ccLRBtn_Image.SetNativeSize ();

		ccTBtn_Image.sprite = UGUIAtlas.GetSprite (UGUIAtlas.AtlasType.Game, PageIndexCur == 2 ? "store_select_1" : "store_select_2");
		ccTBtn_Image.SetNativeSize ();

		// Only the scroll layer of the active page stays active.
		ccFRScrollLayer.SetActive (PageIndexCur == 3);
		ccLRScrollLayer.SetActive (PageIndexCur == 1);
		ccTScrollLayer.SetActive (PageIndexCur == 2);

		if (needSound)
		{
			SampleSound2D.PlayEffect ("1010");
		}

		// On a real page change, the page just left gets its equipped weapon selected again, which
		// also previews it on mCar. An unequipped weapon browsed on that page therefore doesn't
		// stay on the car. Nothing happens if that slot has nothing equipped.
		if (PageIndexCur != PageIndexPre && ResetSelectedItemToEquipItem)
		{
			Debug.Log (PageIndexPre);
			if (PageIndexPre == 3 && CurEquipFRItem)
			{
				OnWeaponItemSelected (CurEquipFRItem, "FR");
			}
			else if (PageIndexPre == 1 && CurEquipLRItem)
			{
				OnWeaponItemSelected (CurEquipLRItem, "LR");
			}
			else if (PageIndexPre == 2 && CurEquipTItem)
			{
				OnWeaponItemSelected (CurEquipTItem, "T");
			}
		}

		ItemsButtonShowTrack ();
	}

	/// <summary>
	/// Calls SendButtonShow only on the equipped item of the page now shown; other pages and empty
	/// slots are skipped.
	/// </summary>
	private void ItemsButtonShowTrack()
	{
		if (PageIndexCur == 3)
		{
			if (CurEquipFRItem)
				CurEquipFRItem.SendButtonShow ();
		}
		else if (PageIndexCur == 1)
		{
			if (CurEquipLRItem)
				CurEquipLRItem.SendButtonShow ();			
		}
		else if (PageIndexCur == 2)
		{
			if (CurEquipTItem)
				CurEquipTItem.SendButtonShow ();
		}
	}

	/// <summary>
	/// Sorts the car into one of three states. Unlocked shows the page buttons and weapons. Not
	/// open shows the level requirement from mCarTemplate.OpenLevel. Open but locked shows the ad
	/// or diamond unlock. mCarTemplate must be set before this runs.
	/// </summary>
	private void RefreshCarUnlockInfo()
	{
		IsOpenCar = CarUnlockHelper.GetIsOpen(mCarTemplate);
		IsUnlockCar = CarUnlockHelper.GetIsUnlock(mCarTemplate) && IsOpenCar;
		if (IsUnlockCar)
		{
			ccPageBtnLayer.SetActive (true);
			ccWeaponLayer.SetActive (true);
			ccCUnlockLevel.SetActive (false);
			ccCUnlockAds.SetActive (false);
		}
		else
		{
			ccPageBtnLayer.SetActive (false);
			ccWeaponLayer.SetActive (false);
			ccCUnlockLevel.SetActive (!IsOpenCar);
			ccCUnlockAds.SetActive (IsOpenCar);
			if (!IsOpenCar)
			{
				ccCUnlockLevelLabel_Text.text = string.Format(StringTemplate.Tem ("@2013").text, mCarTemplate.OpenLevel);
			}
			else
			{				
				this.AdsNeedCount = mCarTemplate.UnlockAds;
				this.AdsGotCount = CarUnlockHelper.GetAdsCount();
				// Once enough ads are counted, only the claim button is shown and the ad and
				// diamond buttons are hidden.
				if (AdsGotCount >= AdsNeedCount)
				{
					ccCGotBtn.SetActive (true);
					ccCDiamondBtn.SetActive (false);
					ccCAdsBtn.SetActive (false);
					ccGotLabel.SetActive (true);
					ccGotLabel_Text.text = StringTemplate.Tem("@2015").text;
					ccCUnlockAdsLabel.SetActive (false);
					ccCGotBtnLabel_Text.text = StringTemplate.Tem ("@2017").text;
					ccTrialLabel_Text.text = StringTemplate.Tem ("@2018").text;
				}
				else
				{
					ccCGotBtn.SetActive (false);
					ccCDiamondBtn.SetActive (true);
					ccCAdsBtn.SetActive (true);
					ccCAdsBtn_CustomButton.StartTrackState ();
					ccGotLabel.SetActive (false);
					ccCUnlockAdsLabel.SetActive (true);
					ccCUnlockAdsLabel_Text.text = string.Format(StringTemplate.Tem ("@2014").text, (AdsNeedCount - AdsGotCount));
					// The diamond price is AdsPrice times the ads still missing. With a price of
					// 10, 5 needed and 2 watched, the cost is 30 and the label asks for 3 more.
					int tPrice = (int)GlobalTemplate.Tem ("AdsPrice").value;
					DiamondCost = tPrice * (AdsNeedCount - AdsGotCount);
					ccCDiamondBtnLabel_Text.text = DiamondCost.ToString();
					ccCAdsBtnLabel_Text.text = string.Format(StringTemplate.Tem ("@2016").text, AdsGotCount, AdsNeedCount);
				}
			}
		}
	}

	/// <summary>
	/// Buys the unlock only when the diamond balance covers DiamondCost; otherwise it shows a tip
	/// and deducts nothing.
	/// </summary>
	private void OnCDiamondBtnClicked()
	{
		if (GameManager.getInstance ().GetDiamondCount () >= DiamondCost)
		{
			// For an entry car, selectIndex snaps back to it before OnCGotBtnClicked copies
			// selectIndex into mTrueUseIndex.
			if (EnterByLocateCarIndex > 0)
			{
				selectIndex = EnterByLocateCarIndex;
				EnterByLocateCarIndex = 0;
			}
			// Diamonds are deducted with the "BuyCar" tag before the unlock, and the flag sends
			// OnCGotBtnClicked down its buy path.
			GameManager.getInstance ().AddDiamondCount (-DiamondCost, "BuyCar");
			UnlockCarByDiamond = true;
			OnCGotBtnClicked ();

			RefreshPanel ();
		}
		else
		{
			Tips.Show (StringTemplate.Tem("@10003").text);
		}
	}

	/// <summary>
	/// A reward ad counts toward the unlock and also starts a trial run. The click is tracked
	/// before availability is checked.
	/// </summary>
	private void onCAdsBtnClicked()
	{
		GameManager.eAdsTag tAdsTag = GameManager.eAdsTag.ad_reward_game_gotAdsCount;
		GameManager.getInstance ().TrackAdButtonClick (tAdsTag);
		bool tCanRewardAds = GameManager.getInstance().GetCanRewardAds(tAdsTag);
		// The ad shows only when the platform has one ready and GameManager allows this reward
		// tag; otherwise the attempt is tracked as failed and a tip shows.
		if (GameApplication.Instance.IsIncentivizedAdAvailable() && tCanRewardAds)
		{
			GameManager.getInstance ().TrackAdShow (tAdsTag);
			GameApplication.Instance.ShowIncentivizedAd (delegate(bool value) {

				// On a true result, the ad count goes up and the trial car is chosen: the entry
				// car if one is set, otherwise the selected car. The game scene then loads through
				// LoadingScene with that car as TrialCarIndex.
				if (value)
				{
					GameManager.getInstance().TrackAdShowEnd(tAdsTag, "success");
					CarUnlockHelper.AddAdsCount();
					int tCarIndex = selectIndex;
					if (EnterByLocateCarIndex > 0)
					{
						tCarIndex = EnterByLocateCarIndex;
						EnterByLocateCarIndex = 0;
					}
					this.EventTrial();
					GameManager.getInstance().TrialCarIndex = tCarIndex;
					LoadingScene.GotoScene("GameScene", "LoadingScene");
				}
				else
				{
					// A false result is tracked as interrupted, nothing is counted and the screen
					// stays.
					GameManager.getInstance().TrackAdShowEnd(tAdsTag, "interrupt");
					Tips.Show(StringTemplate.Tem("@10002").text);
				}

			}, 5);
		}
		else
		{
			GameManager.getInstance().TrackAdShowEnd(tAdsTag, "failed");
			Tips.Show(StringTemplate.Tem("@10001").text);
		}
	}

	/// <summary>
	/// Settles an unlock of mCarTemplate: marks it unlocked, adjusts the stored ad count, redraws
	/// the unlock state, makes the selected car the used one and rebuilds the weapon selection.
	/// </summary>
	private void OnCGotBtnClicked()
	{
		SampleSound2D.PlayEffect ("1006");
		CarUnlockHelper.SetIsUnlock(mCarTemplate);
		if (UnlockCarByDiamond)
		{
			// The buy path clears the stored ad count and tracks the diamond cost.
			CarUnlockHelper.SetAdsCount(0);
			UnlockCarByDiamond = false;
			GameManager.getInstance().TrackItemsUnlock("buy", mCarTemplate.key, DiamondCost);
		}
		else
		{
			// The exchange path keeps any surplus ads: with 7 watched and 5 needed, 2 remain
			// stored.
			CarUnlockHelper.SetAdsCount(AdsGotCount - AdsNeedCount);
			GameManager.getInstance().TrackItemsUnlock("exchange", mCarTemplate.key, 0);
		}

		// Redrawn after the unlock is stored, so IsUnlockCar is true for the flag refresh below.
		RefreshCarUnlockInfo();

		// The unlocked car becomes the car in use, and it is persisted directly because
		// mTrueUseIndex bypasses the setter.
		mTrueUseIndex = selectIndex;
		CarIndexHelper.SetUsed(mTrueUseIndex);
		// The full refresh clears old selections and reads the equipped weapons again, so the
		// flags now show item icons.
		FindDefaultSelectedItem (true);
	}
}
