/*
 * Assembles and skins a robot model from asset-bundle assets. BuildRobot creates a root with a
 * "Legs" child, adds this component, equips the body, then the left and right weapons, then paints
 * the chosen skin. Each Equip instantiates a prefab under a connector transform and caches its
 * Renderers; Paint, PaintItBlack and SetDestroyed later only swap materials on those cached
 * arrays, so Equip must come first. When a diffuse texture is not loaded yet, parts show a loading
 * material and a download task is queued with the final material; "skinPainted" fires only when
 * the body texture was applied at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class HangarRobot : MonoBehaviour
{
    private BodyContext _bodyContext;
    private Renderer[] _bodyRenderers;
    private Renderer[] _legsRenderers;
    /// <summary>
    /// Stays null unless the old-rusty hat was attached.
    /// </summary>
    private Renderer[] _hatRenderers;
    /// <summary>
    /// Weapon contexts and renderer arrays are indexed by (int)WeaponSlot; the constructor seeds
    /// two null renderer entries so slots 0 and 1 can be assigned by index, and a null context
    /// marks an empty slot that the paint loops skip.
    /// </summary>
    private WeaponContext[] _weaponContexts = new WeaponContext[2];
    private List<Renderer[]> _weaponRenderers = new List<Renderer[]>();

    public HangarRobot()
    {
        _weaponRenderers.Add(null);
        _weaponRenderers.Add(null);
    }

    private void Start()
    {

    }

    public void Equip(MechContext context, RobotMaterial material)
    {
        _bodyContext = context.Body;

        // Legs must be a direct child, as BuildRobot creates it; without it nothing is equipped
        // and every renderer array stays null.
        Transform legsConnector = this.transform.FindChild("Legs");
        if (legsConnector == null)
        {
            Debug.LogError("Legs not found");

            return;
        }

        Transform modelLegs =
            (Object.Instantiate(AssetBundleManager.LoadAsset<Object>(_bodyContext.LegsPath)) as GameObject).transform;

        _legsRenderers = modelLegs.GetComponentsInChildren<Renderer>(true);
        // Legs, head, hat and weapon models are all reset to their connector's local origin and
        // unit scale after parenting.
        modelLegs.parent = legsConnector;
        modelLegs.localPosition = Vector3.zero;
        modelLegs.localRotation = Quaternion.identity;
        modelLegs.localScale = Vector3.one;

        Transform headConnector = this.transform.Search("HeadLocator");

        // Returning here leaves the legs attached but _bodyRenderers unset.
        if (headConnector == null)
        {
            Debug.LogError("HeadLocator is not found");
            return;
        }

        Transform modelHead = (Object.Instantiate(AssetBundleManager.LoadAsset<Object>(_bodyContext.MeshPath)) as GameObject).transform;
        _bodyRenderers = modelHead.GetComponentsInChildren<Renderer>(true);
       

        modelHead.parent = headConnector;
        modelHead.localPosition = Vector3.zero;
        modelHead.localRotation = Quaternion.identity;
        modelHead.localScale = Vector3.one;
            

        // Only the two old-rusty bodies get a hat, and only when their head model has an
        // xmasConnector; each id picks its own mesh, diffuse and reflection texture.
        bool isOldRusty = _bodyContext.Id.Equals("old-rusty");
        bool isOldRustyXmas = _bodyContext.Id.Equals("old-rusty-xmas");

        //Add new year hat
        if (isOldRusty || isOldRustyXmas)
        {
            Transform xmasConnector = modelHead.Search("xmasConnector");
            if (xmasConnector != null)
            {
                string diffuseXmasHat = isOldRusty ? "Robots/old-rusty/Equipment/old-rusty-xmas-default.fbx" : "Robots/old-rusty/Equipment/old-rusty-xmas-edition.fbx";
                Transform modelXmasHead = (Object.Instantiate(AssetBundleManager.LoadAsset<Object>(diffuseXmasHat)) as GameObject).transform;
                
                // Falls back to the body's first skin when the mech's SkinId is not among them.
                SkinContext skin = _bodyContext.Skins.Find(x => x.Id == context.SkinId) ?? _bodyContext.Skins[0];

                string diffusePath = isOldRusty ? "Robots/old-rusty/Equipment/oldrusty-xmas-default.png" : "Robots/old-rusty/Equipment/oldrusty-xmas-edition.png";
                _hatRenderers = modelXmasHead.GetComponentsInChildren<Renderer>(true);

                // Fight and Hangar use a reflective material with the battlefield or hangar
                // cubemap; any other material gets a plain diffuse.
                if (material == RobotMaterial.Fight || material == RobotMaterial.Hangar)
                {
                    string cubeMap = material == RobotMaterial.Hangar ? "CubeMap/hangar-cubemap.cubemap" : "CubeMap/bf-cubemap.cubemap";
                    string reflectionPath = isOldRusty
                                                ? "Robots/old-rusty/Equipment/oldrusty-xmas-default-ref.png"
                                                : "Robots/old-rusty/Equipment/oldrusty-xmas-edition-ref.png";

                    PaintPartWithReflection(_hatRenderers, skin, diffusePath, reflectionPath, cubeMap);
                }
                else
                {
                    PaintPartDefault(_hatRenderers, diffusePath);
                }

                modelXmasHead.parent = xmasConnector;
                modelXmasHead.localPosition = Vector3.zero;
                // The hat is turned 270 degrees about its local X axis instead of keeping the
                // identity rotation.
                modelXmasHead.localEulerAngles = new Vector3(270, 0, 0);
                modelXmasHead.localScale  = Vector3.one;


            }
        }
        
    }

    /// <summary>
    /// Replaces the weapon in one hand; DestroyImmediate removes the previous model at once so the
    /// connector holds only the new one, and only the first child is removed.
    /// </summary>
    public void Equip(string skinId, WeaponContext context, WeaponSlot slot)
    {

        string handName = slot == WeaponSlot.Left ? "Left" : "Right";
        Transform weaponConnector = this.transform.Search(handName + "WeaponConnector");

        if (weaponConnector.childCount > 0)
        {

            DestroyImmediate(weaponConnector.GetChild(0).gameObject);

        }

        Transform modelWeapon = (Object.Instantiate(AssetBundleManager.LoadAsset<Object>(context.MeshPath)) as GameObject).transform;
        _weaponRenderers[(int)slot] = modelWeapon.GetComponentsInChildren<Renderer>(true);
        modelWeapon.parent = weaponConnector;
        modelWeapon.localPosition = Vector3.zero;
        modelWeapon.localRotation = Quaternion.identity;
        modelWeapon.localScale = Vector3.one;

        Transform handConnector = modelWeapon.Search(handName + "HandConnector");
        if (handConnector != null)
        {
            // Shifts the weapon by its pivot minus the hand connector, which puts the hand
            // connector where the pivot was: pivot 0,0,0 and hand connector 0,1,0 move the weapon
            // to 0,-1,0 and the hand connector to 0,0,0.
            Vector3 deltaPosition = modelWeapon.position - handConnector.position;
            modelWeapon.position = modelWeapon.position + deltaPosition;
        }

        _weaponContexts[(int)slot] = context;

        // Painted with the hangar cubemap only when the weapon has a skin with this id; otherwise
        // it keeps its prefab materials until Paint.
        SkinContext skin = context.Skins.Find(x => x.Id == skinId);

        if (skin != null)
        {
            PaintPartWithReflection(_weaponRenderers[(int)slot], skin, skin.WeaponPath, skin.ReflectionWeaponPath,
                                    "CubeMap/hangar-cubemap.cubemap");
        }
    }

    public List<SkinContext> GetSkins()
    {
        return _bodyContext.Skins;
    }

    /// <summary>
    /// Looks the skin up among the body's skins. Default and Locked have their own painters; every
    /// other material, Hangar and Fight included, paints with reflection, using the hangar cubemap
    /// only for Hangar. An unknown id other than "black" changes nothing.
    /// </summary>
    public void Paint(string skinId, RobotMaterial material)
    {
        SkinContext skin = _bodyContext.Skins.Find(x => x.Id == skinId);
        if (skin != null)
        {
            if (material == RobotMaterial.Default)
            {
                PaintDefault(skin);
            }
            else if (material == RobotMaterial.Locked)
            {
                PaintLocked(skin);
            }
            else
            {
                string cubeMapPath = material == RobotMaterial.Hangar ? "CubeMap/hangar-cubemap.cubemap" : "CubeMap/bf-cubemap.cubemap";
                PaintReflection(skin, cubeMapPath);
            }

        }
        else if (skinId == "black")
        {
            PaintItBlack();
        }
    }

    /// <summary>
    /// Paints legs, body and each equipped weapon that has a skin with the same id; other weapons
    /// keep their look, and the hat is not repainted.
    /// </summary>
    private void PaintDefault(SkinContext context)
    {
        PaintPartDefault(_legsRenderers, context.LegsPath);

        if (PaintPartDefault(_bodyRenderers, context.BodyPath))
            EventDispatcher.Instance.Dispatch("skinPainted", new SkinPaintedEventArgs(context.BodyPath, true));

        for (int i = 0; i < _weaponContexts.Length; i++)
        {
            if (_weaponContexts[i] == null)
                continue;
            SkinContext skin = _weaponContexts[i].Skins.Find(x => x.Id == context.Id);
            if (skin != null)
                PaintPartDefault(_weaponRenderers[i], skin.WeaponPath);

        }

    }

    private void PaintReflection(SkinContext context, string cubeMapPath)
    {
        PaintPartWithReflection(_legsRenderers, context, context.LegsPath, context.ReflectionLegsPath, cubeMapPath);

        if (PaintPartWithReflection(_bodyRenderers, context, context.BodyPath, context.ReflectionBodyPath, cubeMapPath))
            EventDispatcher.Instance.Dispatch("skinPainted", new SkinPaintedEventArgs(context.BodyPath, true));

        for (int i = 0; i < _weaponContexts.Length; i++)
        {
            if (_weaponContexts[i] == null)
                continue;
            SkinContext skin = _weaponContexts[i].Skins.Find(x => x.Id == context.Id);
            if (skin != null)
                PaintPartWithReflection(_weaponRenderers[i], skin, skin.WeaponPath, skin.ReflectionWeaponPath,
                                        cubeMapPath);

        }
    }

    private void PaintLocked(SkinContext context)
    {
        PaintLockedPart(_legsRenderers, context, context.LegsPath);
        PaintLockedPart(_bodyRenderers, context, context.BodyPath);

        for (int i = 0; i < _weaponContexts.Length; i++)
        {
            if (_weaponContexts[i] == null)
                continue;
            SkinContext skin = _weaponContexts[i].Skins.Find(x => x.Id == context.Id);
            if (skin != null)
                PaintLockedPart(_weaponRenderers[i], skin, skin.WeaponPath);

        }
    }

    /// <summary>
    /// Unlike the skin painters, covers every equipped weapon regardless of its skins, plus the hat
    /// when present.
    /// </summary>
    private void PaintItBlack()
    {
        string diffusePath = "Robots/black/black.png";

        PaintPartDefault(_legsRenderers, diffusePath);

        if(PaintPartDefault(_bodyRenderers, diffusePath))
            EventDispatcher.Instance.Dispatch("skinPainted", new SkinPaintedEventArgs(diffusePath, true));

        for (int i = 0; i < _weaponContexts.Length; i++)
        {
            if (_weaponContexts[i] == null)
                continue;

            PaintPartDefault(_weaponRenderers[i], diffusePath);

        }

        if (_hatRenderers != null)
        {
            PaintPartDefault(_hatRenderers, diffusePath);
        }

    }


    /// <summary>
    /// Returns true when the texture was applied now. If it is not loaded yet, the renderers get a
    /// copy of the loading material, the new Mobile/Diffuse material, still without its main
    /// texture, is queued with the bundle's URL and version, and the result is false.
    /// </summary>
    private bool PaintPartDefault(Renderer[] renderers, string diffusePath)
    {
        Texture diffuse = AssetBundleManager.LoadAsset<Texture>(diffusePath);
        Material material = new Material(Shader.Find("Mobile/Diffuse"));
        if (diffuse == null)
        {
            Material loadingMaterial = new Material(AssetBundleManager.LoadAsset<Material>("Material/loading.mat"));
            foreach (Renderer renderer in renderers)
            {
                renderer.material = loadingMaterial;
                
            }

           
            AssetBundleManager.AssetBundleRef assetBundleRef = AssetBundleManager.GetAssetRef(diffusePath);
            TextureDownloadQueue.Instance.AddTask(renderers, material, diffusePath, assetBundleRef.Url,
                                                  assetBundleRef.Version);
           
            return false;
        }

        material.mainTexture = diffuse;
        foreach (Renderer renderer in renderers)
        {
            renderer.material = material;
        }

        TextureDownloadQueue.Instance.RemoveRef(renderers);

        return true;
    }

    private bool PaintPartWithReflection(Renderer[] renderers, SkinContext context, string diffusePath,
                                         string reflectionPath, string cubeMapPath)
    {
        Texture diffuse = AssetBundleManager.LoadAsset<Texture>(diffusePath);
        Texture reflection = AssetBundleManager.LoadAsset<Texture>(reflectionPath);
        Texture cubeMap = AssetBundleManager.LoadAsset<Texture>(cubeMapPath);

        // Copied from the skin's material asset and given its cubemap and reflection mask before
        // the texture check, so a queued material already carries them.
        Material material = new Material(AssetBundleManager.LoadAsset<Material>(context.Material));
        material.SetTexture("_Cube", cubeMap);

        material.SetTexture("_RefMaskTex", reflection);

        if (diffuse == null)
        {
            Material loadingMaterial = new Material(AssetBundleManager.LoadAsset<Material>("Material/loading.mat"));
            foreach (Renderer renderer in renderers)
            {
                renderer.material = loadingMaterial;
                
            }

            AssetBundleManager.AssetBundleRef assetBundleRef = AssetBundleManager.GetAssetRef(diffusePath);
            TextureDownloadQueue.Instance.AddTask(renderers, material, diffusePath, assetBundleRef.Url,
                                                  assetBundleRef.Version);
            
            return false;
        }

        material.mainTexture = diffuse;
        foreach (Renderer renderer in renderers)
        {
            renderer.material = material;
        }

        TextureDownloadQueue.Instance.RemoveRef(renderers);

        return true;
    }

    /// <summary>
    /// Same flow as PaintPartDefault, with a material built from the Blend shader asset; it logs
    /// the material name once per renderer.
    /// </summary>
    private bool PaintLockedPart(Renderer[] renderers, SkinContext context, string diffusePath)
    {
        Texture diffuse = AssetBundleManager.LoadAsset<Texture>(diffusePath);

        Material material = new Material(AssetBundleManager.LoadAsset<Shader>("Shaders/Blend.shader"));
       
        if (diffuse == null)
        {
            Material loadingMaterial = new Material(AssetBundleManager.LoadAsset<Material>("Material/loading.mat"));
            foreach (Renderer renderer in renderers)
            {
                renderer.material = loadingMaterial;
                
            }
           

            AssetBundleManager.AssetBundleRef assetBundleRef = AssetBundleManager.GetAssetRef(diffusePath);
            TextureDownloadQueue.Instance.AddTask(renderers, material, diffusePath, assetBundleRef.Url,
                                                  assetBundleRef.Version);
            
            return false;
        }

        material.mainTexture = diffuse;
        foreach (Renderer renderer in renderers)
        {
            Debug.Log(material.name);
            renderer.material = material;            
        }

        TextureDownloadQueue.Instance.RemoveRef(renderers);

        return true;
    }

    /// <summary>
    /// Paints legs, body and both weapon slots with the destroyed texture; the weapon loop skips no
    /// slot, so both are expected to be equipped first.
    /// </summary>
    public void SetDestroyed()
    {
        string diffusePath = "Robots/destroyed/destroyed.jpg";

        PaintPartDefault(_legsRenderers, diffusePath);

        if (PaintPartDefault(_bodyRenderers, diffusePath))
            EventDispatcher.Instance.Dispatch("skinPainted", new SkinPaintedEventArgs(diffusePath, true));

        for (int i = 0; i < _weaponContexts.Length; i++)
        {
            PaintPartDefault(_weaponRenderers[i], diffusePath);

        }
    }

    /// <summary>
    /// Order matters: the Legs child must exist before Equip, and weapons must be equipped before
    /// Paint so its loops reach them and repaint them with the requested material.
    /// </summary>
    public static GameObject BuildRobot(MechContext context, RobotMaterial material)
    {
        GameObject root = new GameObject("HangarRobot");
        GameObject legsConnector = new GameObject("Legs");
        legsConnector.transform.parent = root.transform;

        legsConnector.transform.localScale = Vector3.one;
        legsConnector.transform.localRotation = Quaternion.identity;
        legsConnector.transform.localPosition = Vector3.zero;

        HangarRobot hangarRobot = root.AddComponent<HangarRobot>();

        hangarRobot.Equip(context, material);
        hangarRobot.Equip(context.SkinId, context.Weapons[context.LeftWeaponIndex], WeaponSlot.Left);
        hangarRobot.Equip(context.SkinId, context.Weapons[context.RightWeaponIndex], WeaponSlot.Right);

        hangarRobot.Paint(context.SkinId, material);

        return root;
    }

}
