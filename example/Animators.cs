using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Stands in for the missing animator controllers of the bikes and riders: the states that the
	/// code names, entered from the parameters that it sets, each with a plain duration, and the
	/// animation events that the handlers' names imply. "Hit" is taken when its state is entered.
	/// </summary>
	static void Controller(Animator a)
	{
		if (a.GetBool("crash"))
		{
			if (a.state != "crash") a.Play("crash");
			return;
		}
		int special = a.GetInteger("special"), hit = a.GetInteger("Hit");
		switch (a.state)
		{
			case "drivestart":
				if (a.stateTime >= 1.5f) a.Play("Blend Tree");
				break;
			case "Nitro":
				if (special != 25) a.Play("Blend Tree");
				break;
			case "Action":
				if (a.stateTime >= 3) a.Play("Blend Tree");
				break;
			case "Kick1":
			case "Kick2":
				string side = a.state == "Kick1" ? "Left" : "Right";
				if (a.stateTime >= 0.6f) { Event(a, "HitEnemy" + side + "False"); a.Play("Blend Tree"); }
				break;
			case "MotorbikeShoot":
				if (a.stateTime >= 0.3f && a.stateTime - Time.deltaTime < 0.3f) Event(a, "FireGun");
				if (a.stateTime >= 0.6f) { Event(a, "IKEnable"); Event(a, "GunDisable"); a.Play("Blend Tree"); }
				break;
			case "Blend Tree":
				if (special == 25) a.Play("Nitro");
				else if (special >= 1 && special <= 4) a.Play("Action", "Stunt");
				else if (hit >= 1 && hit <= 3)
				{
					a.SetInteger("Hit", 0);
					a.Play(hit == 1 ? "Kick1" : hit == 2 ? "Kick2" : "MotorbikeShoot");
					if (hit == 3) { Event(a, "GunEnable"); Event(a, "IKEnable"); }
					else Event(a, "HitEnemy" + (hit == 1 ? "Left" : "Right"));
				}
				break;
			default:
				a.Play(a.state == "" ? "drivestart" : "Blend Tree");
				break;
		}
	}

	static void Event(Animator a, string handler)
	{
		a.gameObject.SendMessage(handler, SendMessageOptions.DontRequireReceiver);
	}
}
