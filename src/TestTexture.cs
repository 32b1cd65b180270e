/*
 * On each left mouse press, picks a random body and dress texture from the collection and assigns
 * them to the two referenced materials, so every renderer sharing those materials changes.
 */
using UnityEngine;

public class TestTexture : MonoBehaviour
{
    public AITextureCollection aITextureCollection;

    [SerializeField] private Material materialBody;
    [SerializeField] private Material materialDress;

    private Texture textureBody;
    private Texture textureDress;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            textureBody = aITextureCollection.AssignRandamBodyTexture();
            textureDress = aITextureCollection.AssignRandamDressTexture();

            Debug.Log(textureDress + " : " + textureBody);

            materialBody.mainTexture = textureBody;
            materialDress.mainTexture = textureDress;
        }
    }

}
