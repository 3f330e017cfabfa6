/*
 * Assembles battle robots. Construct builds an enemy robot from parts: it adds the mech model, a
 * physics body, a capsule collider, an animation layer, both weapons, a movement motor and aiming,
 * then moves scene objects under it. ConstructPlayerRobot instead instantiates a prefab, hooks the
 * camera and aiming into it, and mounts the weapons at the head. PaintWeapon gives a weapon its
 * skin. If the texture is not loaded yet, it uses a loading material and queues a download.
 */
using System;
using UnityEngine;
using PlayerIOClient;

/// <summary>
/// Holds the robot's collider, root transform and head, which RobotConstructor fills in after
/// building.
/// </summary>
public class Robot : MonoBehaviour
{
	public Collider Collider;
	public Transform Transform;
	public Transform Head;
}

public class RobotConstructor
{
	public RobotConstructor()
	{
	}

    /// <summary>
    /// Looks up the skin by id among the weapon's skins, and an unknown id leaves the weapon
    /// unchanged. The skin material is copied, so each weapon gets its own instance carrying the
    /// cubemap and reflection mask.
    /// </summary>
    public static void PaintWeapon(string skinId, WeaponContext context, Transform transform)
    {
        var skinContext = context.Skins.Find(x => x.Id == skinId);
        if (skinContext == null)
            return;
        var weaponPath = skinContext.WeaponPath;

		var weaponTexture = AssetBundleManager.LoadAsset<Texture>(weaponPath);

        var refMask = AssetBundleManager.LoadAsset<Texture>(skinContext.ReflectionWeaponPath);
        Texture cubemap = AssetBundleManager.LoadAsset<Texture>("CubeMap/bf-cubemap.cubemap");


        var material = new Material(AssetBundleManager.LoadAsset<Material>(skinContext.Material));
        material.SetTexture("_Cube", cubemap);
        material.SetTexture("_RefMaskTex", refMask);
        
        // Passing true includes inactive child renderers.
        var renderers = transform.GetComponentsInChildren<Renderer>(true);
        // The texture is not loaded yet: renderers show a copied loading material, and the
        // prepared material is handed to the download queue with the asset's URL and version.
        if (weaponTexture == null)
        {
            var load = new Material(AssetBundleManager.LoadAsset<Material>("Material/loading.mat"));
            foreach (Renderer render in renderers)
            {
                render.material = load;
            }

            var reference = AssetBundleManager.GetAssetRef(weaponPath);
			TextureDownloadQueue.Instance.AddTask(renderers, material, weaponPath, reference.Url, reference.Version);
        }
        else
        {
            // The texture is already loaded: the prepared material is applied directly, and the
            // queue is told to drop these renderers.
            material.mainTexture = weaponTexture;
            foreach (Renderer render in renderers)
            {
                render.material = material;
            }
            TextureDownloadQueue.Instance.RemoveRef(renderers);
        }
    }

	/// <summary>
	/// The left weapon uses slot 0 and the right uses slot 1. Both use the mech's skin and mount
	/// under connectors found below headLocator.
	/// </summary>
	private static void AddWeapons(EquipmentResponseEventArgs message, Transform headLocator, BattlePlayer owner)
	{
		var mech = message.MechContext;
		var leftWeaponContext = mech.Weapons[mech.LeftWeaponIndex];

		var leftWeapon = ConstructWeapon(mech.SkinId, leftWeaponContext, owner, 0);
		leftWeapon.transform.parent = headLocator.Search("LeftWeaponConnector");
		leftWeapon.transform.localRotation = Quaternion.identity;
		leftWeapon.transform.localPosition = Vector3.zero;
		// The weapon first sits with its pivot on the connector, then shifts back by its hand
		// connector's offset so the hand connector lands on the mount. For example, an offset of
		// (0,0,0.3) moves the weapon by (0,0,-0.3).
		leftWeapon.transform.position -= leftWeapon.transform.Search("LeftHandConnector").position - leftWeapon.transform.position;
		owner.LeftWeaponTransform = leftWeapon.transform;

		var rightWeaponContext = mech.Weapons[mech.RightWeaponIndex];

		var rightWeapon = ConstructWeapon(mech.SkinId, rightWeaponContext, owner, 1);
		rightWeapon.transform.parent = headLocator.Search("RightWeaponConnector");
		rightWeapon.transform.localRotation = Quaternion.identity;
		rightWeapon.transform.localPosition = Vector3.zero;
		rightWeapon.transform.position -= rightWeapon.transform.Search("RightHandConnector").position - rightWeapon.transform.position;
		owner.RightWeaponTransform = rightWeapon.transform;
	}
    /// <summary>
    /// Instantiates the asset at the context's PrefabPath, which must be a GameObject with a Weapon
    /// component. It then initialises that component with its owner, slot and skin.
    /// </summary>
    private static Weapon ConstructWeapon(string skinId, WeaponContext context, BattlePlayer owner, int slot)
    {
        var weaponPath = context.PrefabPath;
        
        UnityEngine.Object res = GameObject.Instantiate(AssetBundleManager.LoadAsset<UnityEngine.Object>(weaponPath));
        var obj = (res as GameObject).GetComponent<Weapon>();

        obj.Init(context, owner, slot, skinId);

		return obj;
    } // ConstructWeapon

    public static Robot Construct(EquipmentResponseEventArgs message, BattlePlayer owner)
    {
        // An empty "Robot" root holds the built mech model as a child. Physics, collider, motor
        // and aiming all live on the root.
        var obj = new GameObject("Robot").AddComponent<Robot>();
        var go = HangarRobot.BuildRobot(message.MechContext, RobotMaterial.Fight);
        go.transform.parent = obj.transform;

        var rigidbody = obj.gameObject.AddComponent<Rigidbody>();
        rigidbody.mass = 1f;
        rigidbody.drag = 0f;
        rigidbody.angularDrag = 0.5f;
        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
        // Height is frozen and rotation about X is locked, while rotation about Y and Z stays
        // free.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionY;

        var collider = obj.gameObject.AddComponent<CapsuleCollider>();
        // An upright capsule (direction 1 is the Y axis) 2.4 tall, centred at 1.2, so it spans
        // from the root's origin up to 2.4.
        collider.center = new Vector3(0f, 1.2f, 0f);
        collider.radius = 0.6f;
        collider.height = 2.4f;
        collider.direction = 1;

        var animationSource = go.transform.SearchWithComponent("Animation");
        if (animationSource == null)
        {
            Debug.LogError("didnt find object with animation");
        }
        // The layer stays disabled until its clips and rigidbody are assigned, and is enabled
        // afterwards.
        var animationLayer = animationSource.gameObject.AddComponent<MechAnimation>();
        animationLayer.enabled = false;

        animationLayer.Walk = animationSource.GetComponent<Animation>().GetClip("walk");
        animationLayer.TurnLeft = animationSource.GetComponent<Animation>().GetClip("turn");
        animationLayer.TurnRight = animationSource.GetComponent<Animation>().GetClip("turn");
		Debug.Log("Walk: " + animationLayer.Walk);
        animationLayer.Walk.wrapMode = WrapMode.Loop;
        // Both turns use the same "turn" clip, and a missing clip falls back to the looping walk
        // clip. Idle always reuses walk.
        animationLayer.TurnLeft = animationLayer.TurnLeft ?? animationLayer.Walk;
        animationLayer.TurnRight = animationLayer.TurnRight ?? animationLayer.Walk;
        animationLayer.Idle = animationLayer.Walk;
        
        animationLayer.Rigid = rigidbody;
        animationLayer.enabled = true;

        // Weapons mount under HeadLocator, and its first child becomes the robot's Head, which the
        // movement motor also receives.
        var headLocator = go.transform.Search("HeadLocator");
        AddWeapons(message, headLocator, owner);

        obj.Collider = obj.collider;
        obj.Head = headLocator.GetChild(0);
        obj.Transform = obj.transform;

        var mechMovement = obj.gameObject.AddComponent<MechMovementMotor>();
        mechMovement.Head = obj.Head;

        // Battle
        var aimObject = obj.gameObject.AddComponent<RobotAiming>();
        // Aiming gets the motor found in the robot's hierarchy and the robot root transform.
        aimObject.Motor = obj.GetComponentInChildren<MovementMotor>();
        aimObject.MechTransform = obj.transform;

		// Near Area
		var nearAreaTrigger = GameObject.Find("NearArea");
		// The scene objects "NearArea" and the one tagged "EnemyShield" are reparented so they
		// follow this robot. Both must exist in the scene.
		nearAreaTrigger.transform.parent = obj.transform;
		nearAreaTrigger.transform.localRotation = Quaternion.identity;

        var shield = GameObject.FindGameObjectWithTag("EnemyShield");
        shield.transform.parent = obj.transform;
        
        obj.gameObject.AddComponent<RobotScreenPositionReporter>();
        
        return obj;
    }


    public static Robot ConstructPlayerRobot(EquipmentResponseEventArgs message, GameObject playerPrefab, Camera camera, BattlePlayer owner)
    {
        // The player robot comes from a prefab parented under the owner. The camera is snapped
        // onto its CameraHolder with zero offset and rotation.
        var obj = (GameObject)GameObject.Instantiate(playerPrefab);
        obj.name = "Robot";
        obj.transform.parent = owner.transform;
        var robot = obj.AddComponent<Robot>();
        robot.Head = obj.transform.Search("mech_head");
        robot.Collider = obj.GetComponentInChildren<Collider>();
        robot.Transform = obj.transform;

        var cameraTransform = obj.transform.Search("CameraHolder");
        camera.transform.parent = cameraTransform;
        camera.transform.localPosition = Vector3.zero;
        camera.transform.localRotation = Quaternion.identity;

        var aiminObject = obj.transform.SearchWithComponent("PlayerAiming").GetComponent<PlayerAiming>();
        aiminObject.MainCamera = camera;

        // Here weapons attach under the mech_head transform, not HeadLocator as in Construct.
        AddWeapons(message, obj.GetComponent<Robot>().Head, owner);

        return obj.GetComponent<Robot>();
    }
    

}
