/*
 * Runs a fetch game in which the animal closest to a ball chases it. Start copies the item's mesh,
 * material and world position onto the ball, hides the item by putting it in the inventory state,
 * and turns off animal-box and shelf colliders. Each Update gives the ball to the nearest animal
 * and finishes the game once that animal reaches the ball. OnDestroy turns those colliders back
 * on, destroys the ball and sends the last chasing animal to its outdoor target. Setup must run
 * before Start, because Start reads the item. MinigameManager.StartGame calls Setup right after
 * instantiating, so this holds.
 */
using System;
using UnityEngine;

public class DogPlayMinigame : MonoBehaviour
{
	public AnimalTarget ball;

	private Item item;

	private OutdoorArea area;

	private Animal closestAnimal;

	private TargetFollower follower;

	public void Setup(Item _item, OutdoorArea _area)
	{
		this.item = _item;
		this.area = _area;
	}

	public void Start()
	{
		this.CopyModel(this.item, this.ball);
		this.item.SetItemState(ItemState.InventoryItem);
		Game.animalFactory.SetBoxCollidersEnabled(false);
		Items.SetShelfsEnabled(false);
	}

	public void Update()
	{
		Animal animal = this.area.FindClosestAnimal(this.ball.transform.position);
		if (animal == null)
		{
			Debug.LogWarning("no animal found for playing...");
			return;
		}
		this.follower = animal.GetFollower();
		// The same animal as last frame keeps chasing; only when it has reached the ball does the
		// game check whether it has finished.
		if (animal == this.closestAnimal)
		{
			if (this.follower.IsAtTarget() && this.follower.target == this.ball)
			{
				// Freezes the ball (collider off, kinematic) so it stays where the animal caught
				// it.
				this.SetBallEnabled(false);
				if (this.follower.NeedsNewTarget())
				{
					this.closestAnimal.UseItem(this.item);
					this.closestAnimal.props.hasPlayedToday = true;
					MinigameManager.StopGame();
					SaveData.currentData.achievementData.numPlayedBallGame++;
					Achievements.OnEvent(AchievementType.playedOutside, 1);
				}
			}
		}
		else
		{
			// A different animal is now closest, so the old chaser loses the ball before the new
			// one gets it.
			if (this.closestAnimal != null)
			{
				this.closestAnimal.GetFollower().target = null;
			}
			this.closestAnimal = animal;
			this.SetBallEnabled(true);
			this.follower = animal.GetFollower();
			this.follower.target = this.ball;
			// The ball's moveSpeed is set to the new animal's run speed.
			this.follower.target.moveSpeed = this.closestAnimal.props.runSpeed;
		}
	}

	public void OnDestroy()
	{
		Game.animalFactory.SetBoxCollidersEnabled(true);
		Items.SetShelfsEnabled(true);
		this.ball.GetComponent<FingerForce>().ReleaseFocus();
		UnityEngine.Object.Destroy(this.ball);
		this.ball = null;
		// follower is only set once Update has found an animal, and closestAnimal is set in that
		// same frame, so closestAnimal is non-null here.
		if (this.follower != null)
		{
			AnimalBox box = this.closestAnimal.GetBox();
			AnimalTarget targetByType = box.GetTargetByType(AnimalTargetType.Outdoor, AnimalTargetType.undef);
			this.follower.target = targetByType;
		}
	}

	private void CopyModel(Item _item, AnimalTarget _target)
	{
		GameObject model = _item.GetModel();
		Mesh mesh = model.GetComponent<MeshFilter>().mesh;
		_target.GetComponent<MeshFilter>().mesh = mesh;
		MeshRenderer modelRenderer = model.GetComponent<MeshRenderer>();
		MeshRenderer targetRenderer = _target.GetComponent<MeshRenderer>();
		targetRenderer.material = modelRenderer.material;
		_target.transform.position = _item.GetWorldSpacePos();
	}

	private void SetBallEnabled(bool _enabled)
	{
		// Enabling turns the collider on and makes the Rigidbody non-kinematic so physics moves
		// the ball; disabling does the reverse.
		Collider componentInChildren = this.ball.GetComponentInChildren<BoxCollider>();
		if (componentInChildren != null)
		{
			componentInChildren.enabled = _enabled;
		}
		Rigidbody component = this.ball.GetComponent<Rigidbody>();
		component.isKinematic = !_enabled;
	}
}
