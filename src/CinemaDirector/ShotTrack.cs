namespace CinemaDirector
{
	using UnityEngine;

	[TimelineTrackAttribute("Shot Track", TimelineTrackGenre.GlobalTrack, new CutsceneItemGenre[] {CutsceneItemGenre.CameraShot})]
	public class ShotTrack : TimelineTrack 
	{
		public event ShotEndsEventHandler ShotEnds;
		public event ShotBeginsEventHandler ShotBegins;

		// Every item must be a CinemaGlobalAction, since the cast result is used without a null
		// check. All shots are initialized first. Then every shot not at time zero is ended, and
		// only the shot firing at zero is triggered. If several fire at zero, the last in item
		// order wins.
		public override void Initialize()
		{
			elapsedTime = 0;

			CinemaGlobalAction primaryShot = null;

			TimelineItem[] items = GetTimelineItems();
			for(int i = 0; i < items.Length; i++)
			{
				CinemaGlobalAction shot = items[i] as CinemaGlobalAction;
				shot.Initialize();
			}
			
			for(int i = 0; i < items.Length; i++)
			{// Grab the shot that is furthest in the front.
				CinemaGlobalAction shot = items[i] as CinemaGlobalAction;
				if(shot.Firetime == 0)
					primaryShot = shot;
				else
					shot.End();
			}

			if(primaryShot != null)
			{
				primaryShot.Trigger();
				if(ShotBegins != null)
					ShotBegins(this, new ShotEventArgs(primaryShot));
			}
		}

		// Compares the previous and new time against each shot's window [Firetime, Firetime +
		// Duration). For example, a shot at 2 with duration 3 ends at 5: going from 1.9 to 2.1
		// triggers it, and going from 4.9 to 5.0 ends it.
		public override void UpdateTrack(float time, float deltaTime)
		{
			float prevTime = elapsedTime;
			elapsedTime = time;

			//Check to see if a new shot should play or if a shot should be ended.
			TimelineItem[] items = GetTimelineItems();

			for(int i = 0; i < items.Length; i++)
			{
				CinemaGlobalAction shot = items[i] as CinemaGlobalAction;

				//Calculate the end time of the shot
				float shotEnd = shot.Firetime + shot.Duration;

				//Test to see if we need to play a shot.
				if(	prevTime <= shot.Firetime &&
				   	elapsedTime >= shot.Firetime &&
				   	elapsedTime < shotEnd	)
				{
					shot.Trigger();
					if(ShotBegins != null)
						ShotBegins(this, new ShotEventArgs(shot));
				}
				//or speeds by and should be triggered.
				else if( prevTime >= (shotEnd) &&
				        elapsedTime < shotEnd &&
				        elapsedTime >= shot.Firetime )
				{
					// Time moved backwards from at or past the shot's end back into its window.
					shot.Trigger();
					if(ShotBegins != null)
						ShotBegins(this, new ShotEventArgs(shot));
				}
				//Test to see if a shot should stop playing.
				else if(	prevTime >= shot.Firetime && 
						prevTime < shotEnd &&
						elapsedTime >= shotEnd
						)
				{
					shot.End();
					if(ShotEnds != null)
						ShotEnds(this, new ShotEventArgs(shot));
				}
				//or goes back a frame
				else if(	prevTime > shot.Firetime && 
				            prevTime < shotEnd &&
				            elapsedTime < shot.Firetime
				            )
				{
					shot.End();
					if(ShotEnds != null)
						ShotEnds(this, new ShotEventArgs(shot));
				}
			}
		}

		// Jumps straight to a time. Only the shot covering the old time is ended and only the one
		// covering the new time is triggered, so shots in between fire no events. With overlapping
		// windows, the later item wins.
		public override void SetTime(float time)
		{
			CinemaGlobalAction prevShot = null;
			CinemaGlobalAction curShot = null;

			TimelineItem[] items = GetTimelineItems();

			//Pre calculate the old and current shot
			for(int i = 0; i < items.Length; i++)
			{
				CinemaGlobalAction shot = items[i] as CinemaGlobalAction;
				
				//Calculate the end time of the shot
				float shotEnd = shot.Firetime + shot.Duration;
					
				if( elapsedTime >= shot.Firetime &&
				   	elapsedTime < shotEnd	)
					prevShot = shot;

				if( time >= shot.Firetime &&
				   	time < shotEnd	)
					curShot = shot;

			}

			if(curShot != prevShot)
			{
				if(prevShot != null)
				{
					prevShot.End ();
					if(ShotEnds != null)
						ShotEnds(this, new ShotEventArgs(prevShot));
				}

				if(curShot != null)
				{
					curShot.Trigger();
					if(ShotBegins != null)
						ShotBegins(this, new ShotEventArgs(curShot));
				}
			}

			// Must stay after the search, which reads elapsedTime as the old time.
			elapsedTime = time;
		}
	}
}
