/*
 * Stand-in for Dorvodor.RegistrationClient.dll: its VerifyRegistration is the licence check
 * AutoId runs before registering with the engine. This stand-in always refuses and hands back
 * no user number.
 */
#include <stdint.h>

int VerifyRegistration(uint64_t *userNumber)
{
    *userNumber = 0;
    return 0;
}
