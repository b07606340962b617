/*
 * Tracks the current parse step and a byte size for each step. NextStep resets to 0 once MaxStep
 * is reached instead of using modulo, so from step 1 of 3 with n 5 it lands on 0.
 */
namespace ValnoVia.Net {
    public class KPackStatusMgr {
		
		protected int _curStep;
		protected int _maxStep;
		
		public int MaxStep{
			get{return _maxStep;}
			// Reallocating resets every size to 0, so MaxStep must be set before SetStepSize.
			set{_maxStep = value; _stepSize = new int[_maxStep];}
		}
		
		public int CurStep{
			get{return _curStep;}
		}
		
		public void ResetStep(){
			_curStep = 0;
		}
		
		public void NextStep(int n = 1){
			_curStep += n;
			if(_curStep >= _maxStep){
				 _curStep = 0;
			}
		}
		
		public bool ISFirst{
			get{return _curStep == 0;}
		}
		
		public bool ISLast{
			get{return _curStep == _maxStep - 1;}	
		}
		
		protected int[] _stepSize;
	
		public void SetStepSize(int size, int step=-1){
			// The default targets the next step, and on the last step that index equals MaxStep,
			// which is outside the array.
			if(step < 0)
				step = _curStep+1;
			
			_stepSize[step] = size;
		}
		
		public int GetStepSize(int step=-1){
			if(step < 0)
				step = _curStep;
			
			return _stepSize[step];
		}
    }
}
