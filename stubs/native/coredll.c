/* Stand-in for the device's core library (coredll.dll): LocalAlloc and LocalFree.
 * The wrapper does its address arithmetic in 32 bits, as on the 32-bit device, so every block
 * lies in one arena mapped below 2 GiB. A first-fit list of blocks, each behind a header. */
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <sys/mman.h>

#define LMEM_ZEROINIT 0x40
#define ARENA_SIZE (64u << 20)

typedef struct block { size_t size; int used; } block;   /* size counts the header */

static uint8_t *arena;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Tries low hints in turn until the kernel places the arena at one of them. */
static int map_arena(void)
{
	uintptr_t hint;

	for (hint = 0x10000000; hint + ARENA_SIZE <= 0x80000000u; hint += ARENA_SIZE) {
		void *p = mmap((void *)hint, ARENA_SIZE, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
		if (p == MAP_FAILED)
			return 0;
		if ((uintptr_t)p + ARENA_SIZE <= 0x80000000u) {
			arena = p;
			((block *)arena)->size = ARENA_SIZE;
			return 1;
		}
		munmap(p, ARENA_SIZE);
	}
	return 0;
}

void *LocalAlloc(unsigned flags, unsigned bytes)
{
	size_t need = (sizeof(block) + bytes + 15) & ~(size_t)15;
	uint8_t *p, *found = NULL;

	pthread_mutex_lock(&lock);
	if (arena || map_arena()) {
		for (p = arena; p < arena + ARENA_SIZE; p += ((block *)p)->size) {
			block *b = (block *)p;
			if (b->used)
				continue;
			/* join the free blocks that follow this one */
			while (p + b->size < arena + ARENA_SIZE && !((block *)(p + b->size))->used)
				b->size += ((block *)(p + b->size))->size;
			if (b->size < need)
				continue;
			if (b->size - need >= 2 * sizeof(block)) {
				block *rest = (block *)(p + need);
				rest->size = b->size - need;
				rest->used = 0;
				b->size = need;
			}
			b->used = 1;
			found = p + sizeof(block);
			break;
		}
	}
	pthread_mutex_unlock(&lock);
	if (found && (flags & LMEM_ZEROINIT))
		memset(found, 0, bytes);
	return found;
}

void *LocalFree(void *mem)
{
	if (mem) {
		pthread_mutex_lock(&lock);
		((block *)((uint8_t *)mem - sizeof(block)))->used = 0;
		pthread_mutex_unlock(&lock);
	}
	return NULL;
}
