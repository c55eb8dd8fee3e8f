/*
 * While active, raises one random moving target each time a raise is scheduled, 3.5 seconds later.
 * Activating or deactivating lowers every target first.
 */
using UnityEngine;

public class MaquinaTargetDown : MonoBehaviour {


	public TargetMovible[] targetsFacil;
	public TargetMovible[] targetsMedio;
	public TargetMovible[] targetsDificil;
	public bool subidaProgramada;
	bool activa;

	void Activar(){
		print("[Maquina] Activando");
		activa = true;
		BajarTargets();
		ProgramarSubidaTarget();
	}

	void Desactivar(){
		print("[Maquina] Desactivando");
		activa = false;
		BajarTargets();
		// Cancels a pending raise so that no target comes up after the machine stops.
		CancelInvoke("ActivarTarget");
		subidaProgramada = false;
	}

	void ActivarTarget(){

		// A value from 0 to 99 picks the group: 20% hard, 30% medium, 50% easy; then one target in
		// that group is picked at random.
		int aleatorio = Random.Range(0,100);
		if(aleatorio < 20){
			targetsDificil[ Random.Range(0, targetsDificil.Length) ].Subir();
		}else if(aleatorio < 50){
			targetsMedio[ Random.Range(0, targetsMedio.Length) ].Subir();
		}else{
			targetsFacil[ Random.Range(0, targetsFacil.Length) ].Subir();
		}
	}
		
	public void ProgramarSubidaTarget(){

		// A deactivated machine raises no more targets, even when one of them goes down.
		if(!activa){
			return;
		}

		subidaProgramada = true;
		Invoke("ActivarTarget", 3.5f);
	}

	void BajarTargets(){
		
		foreach(TargetMovible t in targetsFacil){			
			t.Bajar();		
		}
		foreach(TargetMovible t in targetsMedio){			
			t.Bajar();		
		}
		foreach(TargetMovible t in targetsDificil){			
			t.Bajar();		
		}

	}
}
