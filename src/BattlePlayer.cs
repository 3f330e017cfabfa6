/*
 * Unity component for one fighter on the battlefield: each frame and on destruction it hands work
 * to its Behavior, which must be assigned before the first Update. SetDestroyed retextures the
 * weapon renderers with a shared destroyed texture.
 */
using PlayerIOClient;
using UnityEngine;

public sealed class BattlePlayer : MonoBehaviour
{
    [HideInInspector]
    public string PlayerID;

    [HideInInspector]
    public IBehavior Behavior;

    public Transform LeftWeaponTransform { get; set; }
    public Transform RightWeaponTransform { get; set; }
    public Robot Robot;

    public void Start()
    {
    }

    void Update()
    {
        Behavior.Update();
    }

    void OnDestroy()
    {
        Behavior.RemoveEventHandlers();
    }


    /// <summary>
    /// Does nothing if the texture fails to load. Both weapon transforms must be set first. Reading
    /// part.material gives each renderer its own material instance, so other objects sharing the
    /// material are not retextured.
    /// </summary>
    public void SetDestroyed()
    {
        var texture = AssetBundleManager.LoadAsset<Texture>("Robots/destroyed/destroyed.jpg");
        if (texture != null)
        {
            var robotParts = LeftWeaponTransform.GetComponentsInChildren<Renderer>(true);
            foreach (var part in robotParts)
            {
                part.material.mainTexture = texture;
            }

            robotParts = RightWeaponTransform.GetComponentsInChildren<Renderer>(true);
            foreach (var part in robotParts)
            {
                part.material.mainTexture = texture;
            }
        }
    }
}
