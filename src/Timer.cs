/*
 * Repeating timer run by a chain of coroutines. newTimer sets the count and the interval in
 * milliseconds, start launches the chain, and each step waits, calls timerHendler, then starts the
 * next step until count is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class Timer : MonoBehaviour {
	
	public delegate void Func(Timer target);
	public Func timerHendler;
	
	private int counter=0;
	
	private bool _pause=false;
	
	int count;
	int timeMS;
	
	public void newTimer(int _count,int _timeMS){
		counter=0;
		count=_count;
		timeMS=_timeMS;
	}
	
	public void start(){

       if(counter<count)
			StartCoroutine(MyMethod(count,timeMS));
		
	}
	
	public void stop(){
		counter=1;
		
		_pause=true;
	}
	
	IEnumerator MyMethod(int count, int timeMS){
		
		counter+=1;
		
		yield return new WaitForSeconds(timeMS/1000f);
		
		// A pause swallows one tick: that step does not fire, takes back its count, clears the
		// flag and ends the chain, so start resumes it.
		if(!_pause){
			timerHendler(this);
			
			if(counter<count) {
				StartCoroutine(MyMethod(count,timeMS));
			}

		}else{
			counter-=1;
			_pause=false;

		}
	}
	
	public void pause(){
		_pause=true;
	}
}
