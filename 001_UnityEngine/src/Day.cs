/*
 * Times one day's waves. AddWave makes the first wave current and arms a countdown to the second.
 * Update adds frame time, and when the countdown runs out SwitchToNextWave moves on. Each wave's
 * startTime counts from the start of the day, so the countdown to the following wave is its
 * startTime minus the elapsed dayTime.
 */
using System.Collections.Generic;

using UnityEngine;

public class Day  //battle/colony
{
	public int number;
	
	public string tip_pl = string.Empty;
	
	public List<Wave> waves = new List<Wave>();
	
	public string tip;
	
	public string intel;//wstęp
	public string intel_pl = string.Empty;
	
	public int tipMinRetries;
	
	protected float dayTime;
	protected int currentWave;
	protected int nextWave;
	protected float nextWaveIn;
	
	
	
	
	
	
	public Day()
	{
	}
	
	
	
	
	
	public void AddWave(Wave wave)
	{
		
		
		if(waves.Count == 0)
		{
			currentWave = 0;
		}
		else if(waves.Count == 1)//match
		{
			nextWave = 1;
			nextWaveIn = wave.startTime;
		}
		
		waves.Add(wave);
	}
	
	
	
	
	
	public bool Update()
	{
		
		dayTime += Time.deltaTime;
		
		if(nextWaveIn > 0)
		{
			nextWaveIn -= Time.deltaTime;
		
			if(nextWaveIn <= 0)
			{
				// Returns true only when the new current wave is not an end wave.
				return SwitchToNextWave();
			}
		}
		
		
		return false;
	}
	
	
	
	
	
	protected bool SwitchToNextWave()
	{
		currentWave = nextWave;
		
		if(CurrentWave.IsEndWave)
		{
			//next wave is "empty" so we're done
			return false;
		}
		
		if(HasNextWave)
		{
			nextWave = currentWave + 1;
			
			// Example: at dayTime 12, with the next wave starting at 30, the countdown becomes 18
			// seconds.
			nextWaveIn = waves[nextWave].startTime - dayTime;
		}
		else//must not be the END wave so reset timer to negative. we're waiting for enemies to die
		{
			// A negative value stops Update's countdown, so no further switch happens until Reset.
			nextWaveIn = -999f;
		}
		
		
		return true;
	}
	
	
	
	
	
	public bool HasNextWave{ get{ return currentWave < waves.Count - 1; } }
	
	
	
	public Wave CurrentWave{ get{ return waves[currentWave]; } }
	public Wave NextWave{ get{ return waves[nextWave]; } }
	
	
	public float DayTime{ get{ return dayTime; } }
	
	
	/// <summary>
	/// Fraction of the last wave's startTime that has elapsed, e.g. 15 of 60 gives 0.25.
	/// </summary>
	public float Progress{ get{ return dayTime / waves[waves.Count - 1].startTime; } }
	
	
	
	
	
	public void Reset()
	{
		dayTime = 0;
		currentWave = 0;
		
		
		if(HasNextWave)
		{
			nextWave = 1;
			nextWaveIn = NextWave.startTime;
		}
	}
	
	
	
	
	
	public string Tip()
	{
		return TextManager.language == "en" ? tip : tip_pl;
	}
	
	public string Intel()
	{
		return TextManager.language == "en" ? intel : intel_pl;
	}
}
