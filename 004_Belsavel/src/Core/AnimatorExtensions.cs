/*
 * Extension methods report whether an Animator's controller declares a parameter with a given
 * name, optionally of a given type. Both return false when no controller is assigned, without
 * reading the parameter list.
 */
using UnityEngine;

namespace Belsavel.Core {
	public static class AnimatorExtensions {
	    public static bool HasParameter(this Animator animator, string parameterName) {
	        if (animator.runtimeAnimatorController == null) {
	            return false;
	        }
	
	        foreach (AnimatorControllerParameter param in animator.parameters) {
	            if (string.Equals(param.name, parameterName)) {
	                return true;
	            }
	        }
	
	        return false;
	    }
	
	    public static bool HasParameterOfType(this Animator animator, string parameterName, AnimatorControllerParameterType type ) {
	        if (animator.runtimeAnimatorController == null) {
	            return false;
	        }
	
	        var parameters = animator.parameters;
	        foreach( var currParam in parameters) {
	            // Both the type and the name must match, so a parameter with the same name but
	            // another type gives false.
	            if (currParam.type == type && string.Equals(currParam.name, parameterName)) {
	                return true;    
	            }
	        }
	
	        return false;
	    }
	}
}
