/*
 * Gives shared access to rendering and scene resources: a grey material, the Lua framework
 * resource manager, pet type values, tagged scene roots and background sprites. Most getters build
 * or find their value on first access and cache it. GenSingleBGSprite turns a square bundle
 * texture into a wide 2731x1280 sprite. GetBGSprite only reads the nameToBGSprite cache.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ResMgr : MonoSingleton<ResMgr>
{
    public string userIconSprite;
    public static System.Action OnBgSpritePrepared;
    PetType[] petTypeArray
    {
        get
        {
            // Enum.GetValues runs once and the resulting array is reused.
            if (_petTypeArray == null)
                _petTypeArray = (PetType[])System.Enum.GetValues(typeof(PetType));

            return _petTypeArray;
        }
    }

    PetType[] _petTypeArray = null;

    public Material greyMaterial
    {
        get
        {
            if (_greyMaterial == null)
                _greyMaterial = new Material(Shader.Find("Custom/Default Grey"));

            return _greyMaterial;
        }
    }

    Material _greyMaterial = null;

    public LuaFramework.ResourceManager resourceManager
    {
        get
        {
            // This is looked up on every access, not cached.
            return AppFacade.Instance.GetManager<LuaFramework.ResourceManager>("ResourceManager");
        }
    }

    //识别文本语义倾向
    public string[] SentiWords;

    public void InitBGSprites()
    {

    }

    Sprite GenSingleBGSprite(string spriteName)
    {
        string abname = string.Format("game/atlas/bg/{0}.unity3d", spriteName);
        spriteName = string.Format("{0}", spriteName.ToLower());

        AssetBundle bgab = null;
        Texture2D tex = resourceManager.LoadAsset<Texture2D>(abname, spriteName, out bgab);
        // The width 2731 is the 2048 columns copied from the original plus 683 columns copied from
        // the rotated copy.
        var destTexture = new Texture2D(2731, 1280, TextureFormat.ARGB32, false);

        //2048x2048 ========>2731x1280

        var triiTemp = RenderTexture.GetTemporary(2048, 2048, 24, RenderTextureFormat.ARGB32);
        Graphics.Blit(tex, triiTemp);
        RenderTexture.active = triiTemp;
        // This reads rows 768 to 2047, the top 1280 rows of the 2048 square, into the left 2048
        // columns.
        destTexture.ReadPixels(new Rect(0, 768, 2048, 1280), 0, 0);
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(triiTemp);

        var rotatedTexture = GameTool.rotateTexture(tex, false);
        var triiTemp2 = RenderTexture.GetTemporary(2048, 2048, 24, RenderTextureFormat.ARGB32);
        Graphics.Blit(rotatedTexture, triiTemp2);
        RenderTexture.active = triiTemp2;
        // This reads columns 1280 to 1962 of the rotated copy into columns 2048 to 2730, so 2048 +
        // 683 fills the full width.
        destTexture.ReadPixels(new Rect(1280, 0, 683, 1280), 2048, 0);
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(triiTemp2);
        // Unload(true) also frees tex, so it must come after both blits.
        bgab.Unload(true);
        Object.Destroy(rotatedTexture);

        // Apply uploads the ReadPixels writes before the sprite uses the texture.
        destTexture.Apply();
        
        var sprite = Sprite.Create(destTexture, new Rect(0, 0, destTexture.width, destTexture.height), new Vector2(0.5f, 0.5f), 100);

        Debug.LogFormat("GetBGSprite()  abname:{0}   assetname:{1} width:{2} height:{3}  time:{4}", abname, spriteName, destTexture.width, destTexture.height, Time.time);
        return sprite;
    }

    Dictionary<string, Sprite> nameToBGSprite = new Dictionary<string, Sprite>();

    public Sprite GetBGSprite(string spriteName)
    {
        Debug.LogFormat("GetBGSprite():{0} time:{1}", spriteName, Time.time);
        // The dictionary indexer throws KeyNotFoundException for a name that has not been cached.
        return nameToBGSprite[spriteName];
    }

    Transform _fencePetRoot = null;

    public Transform fencePetRoot
    {
        get
        {
            // The Unity null check also catches a destroyed root. If no object has the tag,
            // reading .transform throws.
            if (!_fencePetRoot)
                _fencePetRoot = GameObject.FindWithTag("fencePetRoot").transform;

            return _fencePetRoot;
        }
    }

    Transform _roadRoot = null;
    public Transform roadRoot
    {
        get
        {
            if (!_roadRoot)
                _roadRoot = GameObject.FindWithTag("roadPetRoot").transform;

            return _roadRoot;
        }
    }

    // Use this for initialization
    void Awake()
    {
        Debuger.Log("ResourceManager init animalModel");
    }
}
