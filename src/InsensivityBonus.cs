/*
 * Makes the player invincible for a set time. Applying it shows a countdown labelled with the
 * credit bonus, awards the credits, sets the player's invincibility flag and schedules PowerUpEnd
 * by name. PowerUpEnd or Cancel clears the flag.
 */
using UnityEngine;

public class InsensivityBonus : Powerup
{
    public float insensivityTime;
    public float fadeInTime;
    public int creditBonus;

    public override void ApplyPowerup()
    {
        // For example, with infoText "Shield" and creditBonus 50 the label reads "Shield +50".
        string info = infoText + " +" + creditBonus;
        GameManager.ShowCountdown(info, insensivityTime, fadeInTime);
        GameManager.AwardCredits(creditBonus);

        PlayerControl player = GameManager.Player;
        player.isInvincible = true;

        // The string must match the PowerUpEnd method name, because Cancel uses the same name to
        // stop the pending call.
        Invoke("PowerUpEnd", insensivityTime);
    }
    /// <summary>
    /// Clears invincibility and the pending end, without showing the end message.
    /// </summary>
    public override void Cancel()
    {
        CancelInvoke("PowerUpEnd");
        GameManager.Player.isInvincible = false;
    }

    private void PowerUpEnd()
    {
        GameManager.Player.isInvincible = false;
        GameManager.ShowInfo("You are normal!!", 2.0f, 0.3f);
    }
}
