using EVP;
using System.Collections;
using UnityEngine;

public class VehicleStats : MonoBehaviour
{
    public int CarID;
    public VehicleClass vehicleClass;
    public MeshRenderer Body;
    public Transform[] WheelHolders;
    public Transform SpoilerHolder;
    public WheelCollider[] WheelColliders;
    public Color[] BodyColors;
    public Color[] WindowsColors;
    public Color[] WheelsColors;
    public int Price;
    public VehiclePreset StockPreset;
    public VehiclePreset RacingPreset;
    public VehiclePreset DriftPreset;
    public VehiclePreset TimeAttackPreset;

    /// <summary>
    /// This is the class multiplier: C is 1, B is 2, A is 3. An unknown class falls back to 1.
    /// </summary>
    public int PriceMultiplier {
        get {
            switch( vehicleClass )
            {
                case VehicleClass.C:
                    return 1;
                case VehicleClass.B:
                    return 2;
                case VehicleClass.A:
                    return 3;
                default:
                    return 1;
            }
        }
    }

    [Range( 0, 9 )] public int Speed;
    [Range( 0, 9 )] public int Handling;
    [Range( 0, 9 )] public int Drift;

    [Header( "Controls" )]
    public HandlingPreset handlingPreset ;

    [Range( 0, 1 )] public int RacingPurchased;
    [Range( 0, 1 )] public int DriftPurchased;
    [Range( 0, 1 )] public int TimeAttackPurchased;
    [Range( 0, 9 )] public int Wheels;
    [Range( 0, 9 )] public int Spoiler;
    [Range( 0, 15 )] public int BodyColor;
    [Range( 0, 9 )] public int WindowsColor;
    [Range( 0, 9 )] public int WheelsColor;
    [Range( 0, 1 )] public int Matte;
    [Range( 0, 1 )] public int Purchased;

    [Header( "DEBUG" )]
    public VehicleStats OtherVehicle = null;

    private VehicleController mVehicle;
    private float timeOffGround = 0f;

    private void Start()
    {
        mVehicle = GetComponent<VehicleController>();

        if (PhotonNetwork.inRoom && !GetComponent<PhotonView>().isMine)
        {
            TurnToMultiplayerCar();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (GameData.GetPlayerCar() == transform)
            GameplayManager.Instance.EnteredTrigger(other);
    }

    [ContextMenu( "Turn to MP car" )]
    void TurnToMultiplayerCar()
    {
        // VehicleAudio is the first component removed, so its absence means the car was already
        // converted and a second run would find nothing to destroy.
        if (GetComponent<VehicleAudio>() == null)
            return;

        // Removing audio, effects, input, controller and Rigidbody leaves only a visual shell for
        // another player's car. Its transform is driven from outside this script.
        Destroy(GetComponent<VehicleAudio>());
        Destroy(GetComponent<VehicleVisualEffects>());
        Destroy(GetComponent<VehicleViewConfig>());
        Destroy(GetComponent<VehicleStandardInput>());
        Destroy(GetComponent<VehicleTireEffects>());
        Destroy(GetComponent<VehicleController>());
        Destroy(GetComponent<Rigidbody>());

        // instantiationData[0] must be the pipe-separated string that GetVehicleData produces on
        // the owning client, so the remote copy rebuilds the same wheels, spoiler and colours.
        string data = (string)GetComponent<PhotonView>().instantiationData[0];

        SetVehicleData(data);

        for (int i = 0; i < WheelColliders.Length; i++)
        {
            WheelColliders[i].enabled = false;
        }

        // Wheel holders 1 and 3 get holder 1's scale with X negated, mirroring those two wheels.
        // With the controller gone nothing else sets this, so the holder order in the array
        // matters.
        var wheelScale = WheelHolders[1].localScale;
        wheelScale.x = -wheelScale.x;
        WheelHolders[1].localScale = WheelHolders[3].localScale = wheelScale;
    }

    private void Update()
    {
        // The car counts as flipped only when no wheel touches the ground. A single grounded wheel
        // resets the timer.
        bool flipped = true;

        foreach (Wheel wheel in mVehicle.wheels)
        {
            if (wheel.wheelCollider.isGrounded)
            {
                flipped = false;
            }
        }

        // mVehicle is already dereferenced in the loop above, so this check never stops a missing
        // controller from throwing there.
        if (flipped && mVehicle != null)
        {
            timeOffGround += Time.deltaTime;
            // After three seconds with no grounded wheel, the car keeps its heading, is set
            // upright and is lifted one metre.
            if (timeOffGround > 3)
            {
                timeOffGround = 0;
                transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.up);
                transform.position += Vector3.up;
            }
        }
        else
        {
            timeOffGround = 0f;
        }
    }

    [ContextMenu( "Copy colors" )]
    void CopyColors()
    {
        BodyColors = OtherVehicle.BodyColors;
        WindowsColors = OtherVehicle.WindowsColors;
        WheelsColors = OtherVehicle.WheelsColors;
    }

    [ContextMenu( "Apply changes" )]
    public void ApplyChanges()
    {
        InstallWheels();
        InstallSpoiler();
        // SetWrap runs after SetColor so that a wrap's grey overrides the body colour.
        SetColor();
        SetMatteness();
        SetWindowsColor();
        SetWheelsColor();
        SetWrap();

        VehiclePreset selectedPreset = null;
        switch (handlingPreset)
        {
            case HandlingPreset.Stock:
                selectedPreset = StockPreset;
                break;
            case HandlingPreset.Racing:
                selectedPreset = RacingPreset;
                break;
            case HandlingPreset.TimeAttack:
                selectedPreset = TimeAttackPreset;
                break;
            case HandlingPreset.Drift:
                selectedPreset = DriftPreset;
                break;
            default:
                selectedPreset = StockPreset;
                break;
        }

        SetPreset(selectedPreset);
    }

    [ContextMenu( "Set random config" )]
    public void SetRandomConfig()
    {
        // Random.Range with ints excludes the upper bound, so values reach 8 (and body colour 14),
        // never the top of each slider range.
        Wheels = Random.Range( 0, 9 );
        Spoiler = Random.Range( 0, 9 );
        BodyColor = Random.Range( 0, 15 );
        WindowsColor = Random.Range( 0, 9 );
        WheelsColor = Random.Range( 0, 9 );
        ApplyChanges();
    }

    void OnValidate()
    {
        if (isActiveAndEnabled)
            ApplyChanges();
    }

    void SetColor()
    {
        // An index past the colour list is left to SetWrap, so this returns without touching the
        // material.
        if (BodyColor < 0 || BodyColor >= BodyColors.Length)
            return;

        Color color = BodyColors[BodyColor];
        // In play mode .materials gives per-instance copies, so one car's colour does not leak
        // into others. In the editor sharedMaterials avoids leaking instances and edits the assets
        // themselves.
        var materials = Application.isPlaying ? Body.materials : Body.sharedMaterials;
        foreach (var material in materials)
            if (material.name.Contains("Body"))
                material.color = color;
    }

    void SetWrap()
    {
        // BodyColor values past the end of BodyColors pick a wrap instead of a colour. With 16
        // colours, BodyColor 17 loads "Wraps/Wrap1". Plain colours give a negative index, and the
        // texture is then cleared.
        int index = BodyColor - BodyColors.Length;
        Texture wrap = Resources.Load("Wraps/Wrap" + index) as Texture;
        var materials = Application.isPlaying ? Body.materials : Body.sharedMaterials;
        foreach (var material in materials)
            if (material.name.Contains("Body"))
            {
                material.EnableKeyword("_DETAIL_MULX2");
                material.SetTexture("_DetailAlbedoMap", wrap);
                if (wrap != null)
                    material.color = Color.grey;
            }
    }

    void SetMatteness()
    {
        var materials = Application.isPlaying ? Body.materials : Body.sharedMaterials;
        foreach (var material in materials)
            if (material.name.Contains("Body"))
                material.SetFloat("_Glossiness", 1 - Matte);
    }

    void SetWindowsColor()
    {
        if (WindowsColor < 0 || WindowsColor >= WindowsColors.Length)
            return;

        Color color = WindowsColors[WindowsColor];
        var materials = Application.isPlaying ? Body.materials : Body.sharedMaterials;
        foreach (var material in materials)
            if (material.name.Contains("Glass"))
                material.color = color;
    }

    void SetWheelsColor()
    {
        if (WheelsColor < 0 || WheelsColor >= WheelsColors.Length)
            return;

        Color color = WheelsColors[WheelsColor];
        foreach (var holder in WheelHolders)
            foreach (var renderer in holder.GetComponentsInChildren<Renderer>())
            {
                var materials = Application.isPlaying ? renderer.materials : renderer.sharedMaterials;
                foreach (var material in materials)
                    if (material.name.Contains("Disc"))
                        material.SetColor("_Color", color);
            }
    }

    void InstallWheels()
    {
        // If the prefab is missing, the installed wheels stay as they are rather than being
        // removed.
        Object wheelPrefab = Resources.Load("Wheels/Wheel" + Wheels.ToString());
        if (wheelPrefab == null)
            return;

        for (int i = 0; i < WheelHolders.Length; i++)
        {
            DestroyAllChildren(WheelHolders[i]);
            GameObject wheel = Instantiate(wheelPrefab) as GameObject;
            wheel.transform.parent = WheelHolders[i];
            // The prefab's own X scale is kept, which keeps any mirroring it carries. Y and Z are
            // reset to 1.
            wheel.transform.localScale = new Vector3(wheel.transform.localScale.x, 1, 1);
            wheel.transform.localEulerAngles = Vector3.zero;
            wheel.transform.localPosition = Vector3.zero;
            wheel.layer = gameObject.layer;
            // The layer is copied to every child so that cameras and raycasts treat the wheel like
            // the car.
            foreach (var c in wheel.GetComponentsInChildren<Transform>())
            {
                c.gameObject.layer = gameObject.layer;
            }
        }
    }

    void InstallSpoiler()
    {
        Object spoilerPrefab = Resources.Load("Spoilers/Spoiler" + Spoiler.ToString());
        if (spoilerPrefab == null)
            return;

        DestroyAllChildren(SpoilerHolder);
        GameObject spoiler = Instantiate(spoilerPrefab) as GameObject;
        spoiler.transform.parent = SpoilerHolder;
        spoiler.transform.localScale = Vector3.one;
        spoiler.transform.localEulerAngles = Vector3.zero;
        spoiler.transform.localPosition = Vector3.zero;
        spoiler.layer = gameObject.layer;
    }

    void DestroyAllChildren(Transform t)
    {
        // Each destroy is deferred, so the old children stay in place while the loop runs and the
        // child indices do not shift under it. The new wheel or spoiler added right afterwards
        // sits beside the old one until the next frame. Coroutines do not resume in edit mode, so
        // there the editor's delayed call does the destroy.
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (Application.isPlaying)
                StartCoroutine(Destroy(child));
#if UNITY_EDITOR
            else
                UnityEditor.EditorApplication.delayCall += () => DestroyImmediate(child);
#endif
        }
    }

    IEnumerator Destroy(GameObject go)
    {
        // Waiting zero seconds still yields until the next frame. DestroyImmediate then runs
        // outside the current call.
        yield return new WaitForSeconds(0f);
        DestroyImmediate(go);
    }

    // Presets
    [ContextMenu( "Read stock preset" )]
    void ReadStockPreset()
    {
        ReadPreset(StockPreset);
    }

    [ContextMenu( "Read racing preset" )]
    void ReadRacingPreset()
    {
        ReadPreset(RacingPreset);
    }

    [ContextMenu( "Read drift preset" )]
    void ReadDriftPreset()
    {
        ReadPreset(DriftPreset);
    }

    [ContextMenu("Read time attack preset")]
    void ReadTimeAttackPreset()
    {
        ReadPreset(TimeAttackPreset);
    }

    /// <summary>
    /// This copies the controller's current tuning into the preset asset, the reverse of SetPreset.
    /// It needs VehicleController, VehicleAudio and Rigidbody on this object.
    /// </summary>
    void ReadPreset(VehiclePreset preset)
    {
        VehicleController controller = GetComponent<VehicleController>();
        VehicleAudio vehicleAudio = GetComponent<VehicleAudio>();
        Rigidbody body = GetComponent<Rigidbody>();

        // Suspension
        preset.cogPosition = controller.centerOfMassPosition;
        preset.cogHeight = controller.centerOfMassHeightOffset;

        // Handling
        preset.MaxSpeed = controller.maxSpeedForward;
        preset.TireFriction = controller.tireFriction;
        preset.AntiRoll = controller.antiRoll;

        // Aero
        preset.AerodynamicDownforce = controller.aeroDownforce;
        preset.AerodynamicDrag = controller.aeroDrag;

        // Driving
        preset.MaxDriveForce = controller.maxDriveForce;
        preset.MaxDriveSlip = controller.maxDriveSlip;
        preset.DriveForceToMaxSlip = controller.driveForceToMaxSlip;
        preset.ForceCurveShape = controller.forceCurveShape;
        preset.MaxSteerAngle = controller.maxSteerAngle;
        preset.MaxBrakeForce = controller.maxBrakeForce;

        // Balances
        preset.DriveBalance = controller.driveBalance;
        preset.TireFrictionBalance = controller.tireFrictionBalance;
        preset.AerodynamicsBalance = controller.aeroBalance;

        // Assists
        preset.HandlingBias = controller.handlingBias;
        preset.TractionControl = controller.tractionControlRatio;
        preset.BrakeAssist = controller.brakeAssistRatio;
        preset.SteerLimit = controller.steeringLimitRatio;
        preset.SteerAssist = controller.steeringAssistRatio;

        // Wheel
        preset.SpringHeight = new float[controller.wheels.Length];
        preset.SpringDamping = new float[controller.wheels.Length];
        preset.SpringForce = new float[controller.wheels.Length];

        // Audio
        preset.TurboDumpVolume = vehicleAudio.engineExtras.turboDumpVolume;

        preset.AngularDrag = body.angularDrag;

        // The loop follows controller.wheels but indexes WheelColliders, so both arrays must line
        // up in order and length.
        for (int i = 0; i < controller.wheels.Length; i++) {
            preset.SpringHeight[i] = WheelColliders[i].suspensionDistance;
            preset.SpringDamping[i] = WheelColliders[i].suspensionSpring.damper;
            preset.SpringForce[i] = WheelColliders[i].suspensionSpring.spring;
        }
    }

    /// <summary>
    /// This requires the components removed from remote cars, so after that removal it must not be
    /// called on them.
    /// </summary>
    void SetPreset(VehiclePreset preset)
    {
        VehicleController controller = GetComponent<VehicleController>();
        VehicleAudio vehicleAudio = GetComponent<VehicleAudio>();
        Rigidbody body = GetComponent<Rigidbody>();

        // Suspension
        controller.centerOfMassPosition = preset.cogPosition;
        controller.centerOfMassHeightOffset = preset.cogHeight;

        // Handling
        controller.maxSpeedForward = preset.MaxSpeed;
        controller.tireFriction = preset.TireFriction;
        controller.antiRoll = preset.AntiRoll;

        // Aero
        controller.aeroDownforce = preset.AerodynamicDownforce;
        controller.aeroDrag = preset.AerodynamicDrag;

        // Driving
        controller.maxDriveForce = preset.MaxDriveForce;
        controller.maxDriveSlip = preset.MaxDriveSlip;
        controller.driveForceToMaxSlip = preset.DriveForceToMaxSlip;
        controller.forceCurveShape = preset.ForceCurveShape;
        controller.maxSteerAngle = preset.MaxSteerAngle;
        controller.maxBrakeForce = preset.MaxBrakeForce;

        // Balances
        controller.driveBalance = preset.DriveBalance;
        controller.tireFrictionBalance = preset.TireFrictionBalance;
        controller.aeroBalance = preset.AerodynamicsBalance;

        // Assists
        controller.handlingBias = preset.HandlingBias;
        controller.tractionControlRatio = preset.TractionControl;
        controller.brakeAssistRatio = preset.BrakeAssist;
        controller.steeringLimitRatio = preset.SteerLimit;
        controller.steeringAssistRatio = preset.SteerAssist;

        // Audio
        vehicleAudio.engineExtras.turboDumpVolume = preset.TurboDumpVolume;

        body.angularDrag = preset.AngularDrag;

        for (int i = 0; i < controller.wheels.Length; i++) {
            WheelColliders[i].suspensionDistance = preset.SpringHeight[i];
            // suspensionSpring is a struct. It is copied, edited and assigned back, because
            // editing it in place would not reach the collider.
            JointSpring spring = WheelColliders[i].suspensionSpring;
            spring.damper = preset.SpringDamping[i];
            spring.spring = preset.SpringForce[i];
            WheelColliders[i].suspensionSpring = spring;
        }
    }

    /// <summary>
    /// Field order here is the wire and save format that SetVehicleData parses by position. A
    /// reorder breaks saved data and remote cars. The trailing "|" yields an empty eleventh-plus
    /// element that is ignored.
    /// </summary>
    public string GetVehicleData()
    {
        string data = string.Empty;
        data += (int)handlingPreset + "|";
        data += Wheels + "|";
        data += Spoiler + "|";
        data += BodyColor + "|";
        data += WindowsColor + "|";
        data += WheelsColor + "|";
        data += Matte + "|";
        data += Purchased + "|";
        data += RacingPurchased + "|";
        data += DriftPurchased + "|";
        data += TimeAttackPurchased + "|";
        return data;
    }

    public void SetVehicleData(string data)
    {
        // An empty string, as from a missing save, resets every option to 0 and Stock. A string
        // with fewer than 11 fields throws, and a non-numeric field fails in int.Parse.
        if (data != string.Empty)
        {
            string[] split = data.Split('|');
            handlingPreset = (HandlingPreset)int.Parse(split[0]);
            Wheels = int.Parse(split[1]);
            Spoiler = int.Parse(split[2]);
            BodyColor = int.Parse(split[3]);
            WindowsColor = int.Parse(split[4]);
            WheelsColor = int.Parse(split[5]);
            Matte = int.Parse(split[6]);
            Purchased = int.Parse(split[7]);
            RacingPurchased = int.Parse(split[8]);
            DriftPurchased = int.Parse(split[9]);
            TimeAttackPurchased = int.Parse(split[10]);
        }
        else
        {
            handlingPreset = HandlingPreset.Stock;
            Wheels = 0;
            Spoiler = 0;
            BodyColor = 0;
            WindowsColor = 0;
            WheelsColor = 0;
            Matte = 0;
            Purchased = 0;
            RacingPurchased = 0;
            DriftPurchased = 0;
            TimeAttackPurchased = 0;
        }
        
        ApplyChanges();
    }

    [ContextMenu("Save")]
    public void SaveVehicleData()
    {
        string data = GetVehicleData();
        // Each car is stored under its own key, "Car" plus CarID, so cars sharing a CarID
        // overwrite each other's saves.
        PlayerPrefs.SetString("Car" + CarID, data);
    }

    [ContextMenu("Load")]
    public void LoadVehicleData()
    {
        string data = PlayerPrefs.GetString("Car" + CarID, string.Empty);
        SetVehicleData(data);
    }
}
