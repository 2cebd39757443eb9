/*
 * One weapon card on the my-page carousel. setCard records the weapon and its angle slot, starts
 * the image load and turns on the particles. When the texture arrives, _setCard applies it at
 * card_size. For rarities at or above the configured minimum, it also attaches a shining effect as
 * a child of the sprite.
 */
using UnityEngine;

public class MyPageCard : MonoBehaviour {

	public LHSimpleSprite card_sprite;
	public CardShining card_shining;
    public GameObject front_card;
    public GameObject back_card;
    public ParticleEmitter card_particle;

	public float local_angle;

	public Vector2 card_size;

	private NwDataWeaponData _weapon;

	public void setCard( NwDataWeaponData weapon, float localAngle ){
		_weapon = weapon;
		// MyPageCardManager reads local_angle every frame to place this card around the ring.
		local_angle = localAngle;
		AssetBundleManager.instance.loadTexture(AssetType.WEAPON_IMAGE,
			weapon.weapon_id, weapon.image_version, this.gameObject, _setCard);

        GlobalHelper.SetParticleEmitters(card_particle.gameObject, true);
	}

	private void _setCard(Texture2D tex){
		card_sprite.SetTexture( tex, card_sprite.width, card_sprite.height );
		card_sprite.SetSize( card_size.x, card_size.y );

        // when SR Up rarity
		if(_weapon.rarity >= NetworkManager.instance.getNwConfiguration().getData().min_shining_rarity){
            
            CardShining shining = Instantiate(card_shining) as CardShining;
            shining.transform.parent = card_sprite.transform;

            shining.transform.localRotation = card_sprite.transform.localRotation;
            // Sits slightly in front of the sprite at -0.1 z, with the sprite's rotation, so it
            // overlays the card face.
            shining.transform.localPosition = new Vector3(0, 0, -0.1f);
            shining.gameObject.layer = LayerMask.NameToLayer("3D");
            shining.sprite_size = card_size;
        }
	}
}
