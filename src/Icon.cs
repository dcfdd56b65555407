/*
 * Animates one menu icon. Update moves it forward and spins it while selected, turns it back
 * toward a rest angle otherwise, and eases its scale toward a target every frame. The private
 * methods are meant to be reached by SendMessage: SetPosition places the icon, while Lock, Unlock,
 * Select and Turbo set flags and swap the texture on the material of the first MeshRenderer found
 * on the icon or its children.
 */
using UnityEngine;

public class Icon : MonoBehaviour
{
    private float scale = 0.5f;

    private Vector3 startPos;

    private float targetScale;

    private float turbo = 1f;

    private bool isSelected;

    private bool zoom = true;

    private Vector3 restAngle = new Vector3(0f, 0f, 0f);

    private float restScale = 2f;

    private Material baseMaterial;

    public Texture2D selectedTexture;

    public Texture2D unselectedTexture;

    public Texture2D lockedTexture;

    private float parentTargetX;

    private bool locked;

    private void Awake()
    {
        // Reading material gives this renderer its own material instance, so texture swaps change
        // only this icon.
        MeshRenderer meshRenderer = base.gameObject.GetComponentInChildren<MeshRenderer>();
        this.baseMaterial = meshRenderer.material;
        // With zoom, the icon rests turned 40 degrees about Y at scale 1.5 and grows to 4 when
        // selected; without zoom, it rests facing forward at scale 2.5.
        if (this.zoom)
        {
            this.restAngle = new Vector3(0f, 40f, 0f);
            this.restScale = 1.5f;
        }
        else
        {
            this.restAngle = new Vector3(0f, 0f, 0f);
            this.restScale = 2.5f;
        }
        this.targetScale = this.restScale;
    }

    private void ChangeTexture(Texture2D newTexture)
    {
        this.baseMaterial.mainTexture = newTexture;
    }

    /// <summary>
    /// Index 0 of the array becomes the selected texture and index 1 the unselected one, which is
    /// shown at once; Lock below uses the same layout and also sets the locked flag.
    /// </summary>
    private void Unlock(Texture2D[] newTextures)
    {
        this.selectedTexture = newTextures[0];
        this.unselectedTexture = newTextures[1];
        this.locked = false;
        this.baseMaterial.mainTexture = newTextures[1];
    }

    private void Lock(Texture2D[] newTextures)
    {
        this.locked = true;
        this.selectedTexture = newTextures[0];
        this.unselectedTexture = newTextures[1];
        this.baseMaterial.mainTexture = newTextures[1];
    }

    private void SetPosition(Vector3 newPos)
    {
        base.transform.localPosition = newPos;
        // startPos is read back after the assignment, so Update can return the icon to this spot
        // whenever it is deselected.
        this.startPos = base.transform.localPosition;
        this.parentTargetX = base.transform.parent.position.x - base.transform.localPosition.x;
        if (this.zoom)
        {
            base.transform.localEulerAngles = this.restAngle;
            return;
        }
        base.transform.localEulerAngles = this.restAngle;
    }

    private void Update()
    {
        if (this.isSelected)
        {
            // A selected icon sits 2 units nearer along local Z; with zoom, its world X is also
            // pinned to 0, so the centred icon stays at the centre of the view.
            base.transform.localPosition = this.startPos + new Vector3(0f, 0f, -2f);
            if (this.zoom)
            {
                this.targetScale = 4f;
                base.transform.position = new Vector3(0f, base.transform.position.y, base.transform.position.z);
            }
            if (this.locked)
            {
                base.transform.localEulerAngles = this.restAngle;
            }
            else
            {
                base.transform.Rotate(0f, Time.deltaTime * 50f * this.turbo, 0f);
                // turbo decays toward 1 at half of deltaTime per frame: after Turbo sets it to 10,
                // a 0.02 s frame lowers it by 9 × 0.01 = 0.09, so the 50 × turbo
                // degrees-per-second spin slows down gradually.
                this.turbo += (1f - this.turbo) * Time.deltaTime * 0.5f;
            }
        }
        else
        {
            this.turbo = 1f;
            base.transform.localPosition = this.startPos;
            if (this.zoom)
            {
                this.targetScale = this.restScale;
            }
            base.transform.localEulerAngles = Vector3.RotateTowards(base.transform.localEulerAngles, this.restAngle, 1f, 5f);
        }
        // Exponential smoothing that closes deltaTime × 10 of the remaining gap each frame; e.g.
        // at 0.02 s per frame, the scale goes from 0.5 toward 1.5 and reaches 0.7 on the first
        // frame.
        this.scale += (this.targetScale - this.scale) * Time.deltaTime * 10f;
        base.transform.localScale = new Vector3(this.scale, this.scale, this.scale);
    }

    private void Turbo()
    {
        // A boosted spin that fades through the decay in Update, shown with the selected texture
        // even when the icon is not selected.
        this.turbo = 10f;
        this.baseMaterial.mainTexture = this.selectedTexture;
    }

    private void OnEnable()
    {
        this.turbo = 1f;
    }

    private void Select(bool isFocused)
    {
        this.isSelected = isFocused;
        if (this.isSelected)
        {
            base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            this.baseMaterial.mainTexture = this.selectedTexture;
            return;
        }
        this.baseMaterial.mainTexture = this.unselectedTexture;
    }
}
