/*
 * STAND-IN for sirius.dll, the native driver of the controller link (the real driver talks to a
 * controller through the Orion server; neither can be had here). Built with gcc into libsirius.so
 * beside PelvaBex.dll, where Mono finds it for DllImport("sirius.dll"). It keeps in memory one
 * plain controller per (IP, subnet, CP number): operand memory and tables that the monitor calls
 * read and the force calls write, the forced-point table of the %E octets, the modules sent to it
 * (RAM and flash copies, directory, module state, RAM/flash commands, compaction), the 80-byte
 * status packet that KStatusCP decodes, the 102-byte Alnet II status, password and protection
 * level. There is no network and no program runs. Results are the numbers of ErrCom
 * (PelvaBex/src/Comunicacao/ErrCom.cs). Settings, read when a controller is first addressed:
 * SIRIUS_CPU (CPU id of KTipoCpu.CpuId, default 36 = AL2004) and SIRIUS_VERSAO (executive
 * version "major.minor", default "2.1").
 */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <stdint.h>
#include <pthread.h>
#include <time.h>
#include <arpa/inet.h>

/* ErrCom */
#define COM_OK                  0
#define ERR_OP_INEXISTENTE      10
#define ERR_OP_NAO_PERMITIDA    13
#define ERR_OP_INVALIDA         14
#define ERR_OP_TIPO             15
#define ERR_EX_SEM_CICLO        32
#define ERR_MOD_INEXISTENTE     40
#define ERR_MOD_TABELA_CHEIA    41
#define ERR_MOD_RAM_CHEIA       42
#define ERR_MOD_CHECKSUM        43
#define ERR_MOD_FLASH_CHEIA     44
#define ERR_MOD_FLASH_APAGADA   45
#define ERR_MOD_ID_INVALIDO     47
#define ERR_MOD_TAMANHO         50
#define ERR_MOD_INV             56
#define ERR_INVALHANDLE         2008
#define ERR_CANALNOTOPEN        2013
#define ERR_CPNOTDEF            2017
#define ERR_NOTIMPL             2021

#define MAX_HANDLES      64
#define MAX_CPS          32
#define MAX_MODULOS      64
#define QTD_TIPOS_OP     11      /* KDrabevex.TipoDrabevex 0..10 */
#define QTD_ENDERECOS    10000   /* %X0000 .. %X9999 */
#define QTD_TABELAS      256
#define QTD_POSICOES     255     /* posicoes 0..254 */
#define CAPACIDADE_RAM   60000
#define CAPACIDADE_FLASH 60000
#define FLAG_CRC         0x40
#define TIPO_TODOS       0xFF

/* Modes, as the upper nibble of status byte 3. */
#define MODO_EXECUCAO    0x8
#define MODO_PROGRAMACAO 0x4
#define MODO_CICLADO     0x2

/* What a protection level still allows (0 allows everything, 3 only monitoring). */
#define ACESSO_PROGRAMAR 0
#define ACESSO_LER_MOD   1
#define ACESSO_FORCAR    2
#define ACESSO_MONITORAR 3

/* Bytes per operand of each type (KDrabevex.GetQtdBytesOper). */
static const int c_tamOper[QTD_TIPOS_OP] = {2, 4, 4, 8, 4, 1, 1, 1, 1, 1, 1};
#define TIPO_OCTETO 8

typedef struct {
	int usado;
	unsigned tipo, num;
	unsigned char *ram;   int tamRam;    /* NULL when not in RAM */
	unsigned char *flash; int tamFlash;  /* NULL when not in flash */
} Modulo;

typedef struct {
	int usado;
	char ip[64];
	unsigned subrede, no;
	int cpu, versaoMaior, versaoMenor;
	int modo, saidasDesabilitadas, nivel;
	char senha[8];
	unsigned char *memoria[QTD_TIPOS_OP];
	unsigned char *tabela[4];                 /* memoria, inteiro, decimal, real */
	int qtdForcados;
	unsigned char forcados[255][3];           /* endereco, mascara, valor */
	Modulo modulos[MAX_MODULOS];
	int lixoRam;                              /* bytes left by replaced or deleted modules */
	int ciclos, cicloInst, cicloMin, cicloMax; long cicloSoma;
	unsigned txOk, rxOk;
} Controlador;

typedef struct {
	int usado, canal;
	char ip[64];
	char setup[256];
	int ultimoErro;
} Conexao;

static pthread_mutex_t g_trava = PTHREAD_MUTEX_INITIALIZER;
static Conexao g_conexoes[MAX_HANDLES];
static Controlador g_cps[MAX_CPS];

static int leVersao(const char *s, int *maior, int *menor)
{
	return s != NULL && sscanf(s, "%d.%d", maior, menor) == 2;
}

/* Finds (or makes) the controller the handle, subnet and CP number address. */
static int acharCP(int h, unsigned sub, unsigned no, Controlador **pcp)
{
	int i, livre = -1;
	Controlador *cp;
	if (h < 1 || h > MAX_HANDLES || !g_conexoes[h - 1].usado)
		return ERR_INVALHANDLE;
	for (i = 0; i < MAX_CPS; i++) {
		cp = &g_cps[i];
		if (cp->usado && cp->subrede == sub && cp->no == no && strcmp(cp->ip, g_conexoes[h - 1].ip) == 0) {
			cp->rxOk++; cp->txOk++;
			*pcp = cp;
			return COM_OK;
		}
		if (!cp->usado && livre < 0)
			livre = i;
	}
	if (livre < 0)
		return ERR_CPNOTDEF;
	cp = &g_cps[livre];
	memset(cp, 0, sizeof(*cp));
	cp->usado = 1;
	strcpy(cp->ip, g_conexoes[h - 1].ip);
	cp->subrede = sub;
	cp->no = no;
	cp->cpu = getenv("SIRIUS_CPU") ? (int)strtol(getenv("SIRIUS_CPU"), NULL, 0) : 36;
	if (!leVersao(getenv("SIRIUS_VERSAO"), &cp->versaoMaior, &cp->versaoMenor)) {
		cp->versaoMaior = 2;
		cp->versaoMenor = 1;
	}
	cp->modo = MODO_PROGRAMACAO;
	for (i = 0; i < QTD_TIPOS_OP; i++)
		cp->memoria[i] = calloc(QTD_ENDERECOS, c_tamOper[i]);
	for (i = 0; i < 4; i++)
		cp->tabela[i] = calloc(QTD_TABELAS * QTD_POSICOES, i == 0 ? 2 : 4);
	cp->rxOk = cp->txOk = 1;
	*pcp = cp;
	return COM_OK;
}

/* Opens the request: lock, controller lookup and protection check. */
static int inicio(int h, unsigned sub, unsigned no, int acesso, Controlador **pcp)
{
	int err;
	pthread_mutex_lock(&g_trava);
	err = acharCP(h, sub, no, pcp);
	if (err == COM_OK && (*pcp)->nivel > acesso)
		err = ERR_OP_NAO_PERMITIDA;
	return err;
}

static int fim(int h, int err)
{
	if (h >= 1 && h <= MAX_HANDLES)
		g_conexoes[h - 1].ultimoErro = err;
	pthread_mutex_unlock(&g_trava);
	return err;
}

/* ---------------------------------------------------------------- connections */

/* Handle 1 to MAX_HANDLES; 0 (no connection) for an Ethernet address that is not an IPv4 address. */
int SiriusIniciaOrionEx(const char *server, int canal, const char *ip)
{
	int i;
	struct in_addr endereco;
	if (canal != 0 && (ip == NULL || inet_pton(AF_INET, ip, &endereco) != 1))
		return 0;
	pthread_mutex_lock(&g_trava);
	for (i = 0; i < MAX_HANDLES; i++) {
		if (!g_conexoes[i].usado) {
			memset(&g_conexoes[i], 0, sizeof(Conexao));
			g_conexoes[i].usado = 1;
			g_conexoes[i].canal = canal;
			strncpy(g_conexoes[i].ip, ip ? ip : "", sizeof(g_conexoes[i].ip) - 1);
			pthread_mutex_unlock(&g_trava);
			return i + 1;
		}
	}
	pthread_mutex_unlock(&g_trava);
	return 0;
}

void SiriusTerminaOrion(int h)
{
	pthread_mutex_lock(&g_trava);
	if (h >= 1 && h <= MAX_HANDLES)
		g_conexoes[h - 1].usado = 0;
	pthread_mutex_unlock(&g_trava);
}

int SiriusChangeSetupCanal(int h, unsigned canal, const char *config)
{
	pthread_mutex_lock(&g_trava);
	if (h < 1 || h > MAX_HANDLES || !g_conexoes[h - 1].usado)
		return fim(h, ERR_INVALHANDLE);
	if (canal != 1)
		return fim(h, ERR_CANALNOTOPEN);
	strncpy(g_conexoes[h - 1].setup, config ? config : "", sizeof(g_conexoes[h - 1].setup) - 1);
	return fim(h, COM_OK);
}

int SiriusGetSetupCanal(int h, unsigned canal, unsigned char *config)
{
	pthread_mutex_lock(&g_trava);
	if (h < 1 || h > MAX_HANDLES || !g_conexoes[h - 1].usado)
		return fim(h, ERR_INVALHANDLE);
	if (canal != 1)
		return fim(h, ERR_CANALNOTOPEN);
	strcpy((char *)config, g_conexoes[h - 1].setup);
	return fim(h, COM_OK);
}

/* 96 bytes in the layout KInterfaceSiriusDLL.GetOrionInfo reads. */
void SiriusGetOrionInfo(int h, unsigned char *info)
{
	int err = 0, eth = 0;
	pthread_mutex_lock(&g_trava);
	if (h >= 1 && h <= MAX_HANDLES && g_conexoes[h - 1].usado) {
		err = g_conexoes[h - 1].ultimoErro;
		eth = g_conexoes[h - 1].canal != 0;
	}
	memset(info, 0, 96);
	info[2] = 1;                                   /* versao da dll 1.0 */
	strncpy((char *)info + 4, "stand-in " __DATE__, 31);
	info[36] = err & 0xFF; info[37] = (err >> 8) & 0xFF;
	info[38] = (err >> 16) & 0xFF; info[39] = (err >> 24) & 0xFF;
	info[40] = 1;                                  /* versao do Orion 1.0 */
	memcpy(info + 42, "local", 5);
	info[75] = eth ? 1 : 0;
	info[76] = eth ? 0 : 1;
	info[78] = eth ? 1 : 0;
	pthread_mutex_unlock(&g_trava);
}

/* ---------------------------------------------------------------- status */

static int ramUsada(Controlador *cp)
{
	int i, t = cp->lixoRam;
	for (i = 0; i < MAX_MODULOS; i++)
		if (cp->modulos[i].usado && cp->modulos[i].ram)
			t += cp->modulos[i].tamRam;
	return t;
}

static int flashUsada(Controlador *cp)
{
	int i, t = 0;
	for (i = 0; i < MAX_MODULOS; i++)
		if (cp->modulos[i].usado && cp->modulos[i].flash)
			t += cp->modulos[i].tamFlash;
	return t;
}

static void poe16(unsigned char *p, int v) { p[0] = v & 0xFF; p[1] = (v >> 8) & 0xFF; }

/* The 80-byte status packet, in the order KStatusCP.Desmontar reads it. */
int SiriusMonInfoEqpto(int h, unsigned sub, unsigned no, unsigned char *st)
{
	Controlador *cp;
	int err = inicio(h, sub, no, ACESSO_MONITORAR, &cp), livre;
	if (err != COM_OK)
		return fim(h, err);
	memset(st, 0, 80);
	st[0] = (unsigned char)cp->cpu;
	st[1] = (unsigned char)cp->versaoMaior;
	st[2] = (unsigned char)cp->versaoMenor;
	st[3] = (unsigned char)((cp->modo << 4) | (cp->saidasDesabilitadas ? 1 : 0) | (cp->qtdForcados > 0 ? 4 : 0));
	poe16(st + 7, CAPACIDADE_RAM - ramUsada(cp));        /* RAM livre, bloco 1 */
	st[9] = 1;                                           /* banco 0 de RAM */
	poe16(st + 10, cp->cicloInst);
	poe16(st + 12, cp->ciclos ? (int)(cp->cicloSoma / cp->ciclos) : 0);
	poe16(st + 14, cp->cicloMax);
	poe16(st + 16, cp->cicloMin);
	st[22] = cp->lixoRam == 0 ? 1 : 0;                   /* RAM compactada */
	st[23] = (unsigned char)(cp->nivel & 3);
	st[36] = 1;                                          /* banco 0 de EPROM */
	livre = CAPACIDADE_FLASH - flashUsada(cp);
	st[51] = (livre >> 8) & 0xFF; st[52] = livre & 0xFF; /* EPROM livre, bloco 1 (alto primeiro) */
	memcpy(st + 56, "SIMULADO", 8);
	return fim(h, COM_OK);
}

/* The 102-byte Alnet II status, in the order KStatusRedeAlnetII.Desmontar reads it. */
int SiriusMonEstadoComunic(int h, unsigned sub, unsigned no, unsigned char *st)
{
	Controlador *cp;
	int err = inicio(h, sub, no, ACESSO_MONITORAR, &cp);
	if (err != COM_OK)
		return fim(h, err);
	memset(st, 0, 102);
	poe16(st + 0, cp->txOk);
	poe16(st + 18, cp->rxOk);
	poe16(st + 36, 1);                                   /* velocidade: indice 1 */
	poe16(st + 38, cp->no);
	poe16(st + 40, cp->subrede);
	snprintf((char *)st + 56, 20, "CP %u.%u", cp->subrede, cp->no);
	return fim(h, COM_OK);
}

int ZerarEstatisticasAlnetII(int h, unsigned sub, unsigned no)
{
	Controlador *cp;
	int err = inicio(h, sub, no, ACESSO_PROGRAMAR, &cp);
	if (err == COM_OK)
		cp->txOk = cp->rxOk = 0;
	return fim(h, err);
}

/* State of bus uNumBar (0 to 3): 50 bytes, one per slot, 0 meaning no fault. */
int SiriusMonEstadoBar(int h, unsigned sub, unsigned no, unsigned numBar, unsigned char *val)
{
	Controlador *cp;
	int err = inicio(h, sub, no, ACESSO_MONITORAR, &cp);
	if (err == COM_OK && numBar > 3)
		err = ERR_OP_INEXISTENTE;
	if (err == COM_OK)
		memset(val, 0, 50);
	return fim(h, err);
}

/* ---------------------------------------------------------------- general commands */

static Modulo *acharModulo(Controlador *cp, unsigned tipo, unsigned num)
{
	int i;
	for (i = 0; i < MAX_MODULOS; i++)
		if (cp->modulos[i].usado && cp->modulos[i].tipo == tipo && cp->modulos[i].num == num)
			return &cp->modulos[i];
	return NULL;
}

static int temPrograma(Controlador *cp)
{
	Modulo *m = acharModulo(cp, 1, 1);   /* E-xxx.001 */
	return m != NULL && m->ram != NULL;
}

static long agoraMicros(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec * 1000000L + t.tv_nsec / 1000;
}

int SiriusEnviaCmdGeral(int h, unsigned sub, unsigned no, unsigned cmd)
{
	Controlador *cp;
	long t0;
	int err = inicio(h, sub, no, ACESSO_PROGRAMAR, &cp);
	if (err != COM_OK)
		return fim(h, err);
	switch (cmd) {
	case 4:  cp->qtdForcados = 0; break;                       /* libera forcamentos */
	case 5:  cp->modo = MODO_PROGRAMACAO; break;
	case 7:
	case 11:
		if (!temPrograma(cp))
			return fim(h, ERR_MOD_INEXISTENTE);
		cp->modo = cmd == 7 ? MODO_CICLADO : MODO_EXECUCAO;
		break;
	case 8:                                                    /* executa um ciclo */
		if (cp->modo != MODO_CICLADO)
			return fim(h, ERR_EX_SEM_CICLO);
		/* No program is interpreted: a cycle lasts what this pass takes, counted in units of
		   0.1 ms and never less than one unit. */
		t0 = agoraMicros();
		cp->cicloInst = (int)((agoraMicros() - t0) / 100) + 1;
		cp->ciclos++;
		cp->cicloSoma += cp->cicloInst;
		if (cp->cicloInst > cp->cicloMax) cp->cicloMax = cp->cicloInst;
		if (cp->cicloMin == 0 || cp->cicloInst < cp->cicloMin) cp->cicloMin = cp->cicloInst;
		break;
	case 9:  cp->saidasDesabilitadas = 1; break;
	case 10: cp->saidasDesabilitadas = 0; break;
	case 36: cp->lixoRam = 0; break;                           /* compacta RAM */
	case 46: {                                                 /* apaga flash */
		int i;
		for (i = 0; i < MAX_MODULOS; i++) {
			Modulo *m = &cp->modulos[i];
			if (!m->usado || !m->flash) continue;
			free(m->flash); m->flash = NULL; m->tamFlash = 0;
			if (!m->ram) m->usado = 0;
		}
		break;
	}
	default: err = ERR_NOTIMPL;
	}
	return fim(h, err);
}

/* ---------------------------------------------------------------- passwords */

int SiriusTrSenha(int h, unsigned sub, unsigned no, const char *antiga, const char *nova)
{
	Controlador *cp;
	int err = inicio(h, sub, no, ACESSO_MONITORAR, &cp);
	if (err == COM_OK && memcmp(antiga, cp->senha, 8) != 0)
		err = ERR_OP_NAO_PERMITIDA;
	if (err == COM_OK)
		memcpy(cp->senha, nova, 8);
	return fim(h, err);
}

int SiriusTrNivel(int h, unsigned sub, unsigned no, unsigned nivel, const char *senha)
{
	Controlador *cp;
	int err = inicio(h, sub, no, ACESSO_MONITORAR, &cp);
	if (err == COM_OK && nivel > 3)
		err = ERR_OP_INVALIDA;
	if (err == COM_OK && memcmp(senha, cp->senha, 8) != 0)
		err = ERR_OP_NAO_PERMITIDA;
	if (err == COM_OK)
		cp->nivel = (int)nivel;
	return fim(h, err);
}

/* ---------------------------------------------------------------- operands */

static int faixaValida(unsigned tipo, unsigned end, unsigned qtd)
{
	if (tipo >= QTD_TIPOS_OP || tipo == 6)
		return ERR_OP_TIPO;
	if (qtd == 0 || end >= QTD_ENDERECOS || qtd > QTD_ENDERECOS - end)
		return ERR_OP_INEXISTENTE;
	return COM_OK;
}

int SiriusMonOp(int h, unsigned sub, unsigned no, unsigned tipo, unsigned end, unsigned qtd, unsigned char *val, int alta)
{
	Controlador *cp;
	int err = inicio(h, sub, no, ACESSO_MONITORAR, &cp);
	if (err == COM_OK)
		err = faixaValida(tipo, end, qtd);
	if (err == COM_OK)
		memcpy(val, cp->memoria[tipo] + end * c_tamOper[tipo], qtd * c_tamOper[tipo]);
	return fim(h, err);
}

/* Bit where subdivision endSubdiv of kind tipoSubdiv starts inside an operand, and its width
   (KDrabevex.GetIndiceBitInicial). */
static int subdivisao(int tipoSubdiv, unsigned endSubdiv, int *largura)
{
	switch (tipoSubdiv) {
	case 0: *largura = 1;  return endSubdiv;          /* bit */
	case 1: *largura = 1;  return endSubdiv + 16;     /* bit alto */
	case 2: *largura = 4;  return endSubdiv * 4;      /* nibble */
	case 3: *largura = 8;  return endSubdiv * 8;      /* byte */
	case 4: *largura = 16; return endSubdiv * 16;     /* word */
	}
	*largura = 0;
	return -1;
}

/* Forced-point entry of octet end: mask bits are or'ed in (mascara 0 clears the entry). */
static void forcarOcteto(Controlador *cp, unsigned end, unsigned mascara, unsigned valor, int liberar)
{
	int i;
	for (i = 0; i < cp->qtdForcados; i++)
		if (cp->forcados[i][0] == end)
			break;
	if (i == cp->qtdForcados) {
		if (liberar || end > 255 || cp->qtdForcados == 255)
			return;
		cp->forcados[cp->qtdForcados][0] = (unsigned char)end;
		cp->forcados[cp->qtdForcados][1] = 0;
		cp->qtdForcados++;
	}
	if (liberar) {
		cp->forcados[i][1] &= (unsigned char)~mascara;
	} else {
		cp->forcados[i][1] |= (unsigned char)mascara;
		cp->forcados[i][2] = (unsigned char)((cp->forcados[i][2] & ~mascara) | (valor & mascara));
	}
	if (cp->forcados[i][1] == 0) {
		memmove(cp->forcados[i], cp->forcados[i + 1], (cp->qtdForcados - i - 1) * 3);
		cp->qtdForcados--;
	}
}

int SiriusForOp(int h, unsigned sub, unsigned no, unsigned tipo, unsigned end, unsigned qtd, unsigned char *val, int tipoSubdiv, unsigned endSubdiv)
{
	Controlador *cp;
	unsigned k;
	int tam, largura, bit0;
	int err = inicio(h, sub, no, ACESSO_FORCAR, &cp);
	if (err == COM_OK)
		err = faixaValida(tipo, end, qtd);
	if (err != COM_OK)
		return fim(h, err);
	tam = c_tamOper[tipo];
	if (tipoSubdiv < 0) {
		memcpy(cp->memoria[tipo] + end * tam, val, qtd * tam);
		if (tipo == TIPO_OCTETO)
			for (k = 0; k < qtd; k++)
				forcarOcteto(cp, end + k, 0xFF, val[k], 0);
		return fim(h, COM_OK);
	}
	bit0 = subdivisao(tipoSubdiv, endSubdiv, &largura);
	if (bit0 < 0 || bit0 + largura > tam * 8)
		return fim(h, ERR_OP_INVALIDA);
	/* qtd subdivisions of the same kind in a row, each value in its own tam-byte slot. */
	for (k = 0; k < qtd; k++) {
		long bit = bit0 + (long)k * largura;
		unsigned endK = end + (unsigned)(bit / (tam * 8));
		int b, pos = (int)(bit % (tam * 8));
		if (endK >= QTD_ENDERECOS)
			return fim(h, ERR_OP_INEXISTENTE);
		for (b = 0; b < largura; b++) {
			unsigned char *p = cp->memoria[tipo] + endK * tam + (pos + b) / 8;
			int bv = (val[k * tam + b / 8] >> (b % 8)) & 1;
			unsigned char m = (unsigned char)(1 << ((pos + b) % 8));
			*p = bv ? (*p | m) : (*p & ~m);
			if (tipo == TIPO_OCTETO)
				forcarOcteto(cp, endK, m, bv ? m : 0, 0);
		}
	}
	return fim(h, COM_OK);
}

int SiriusLibOp(int h, unsigned sub, unsigned no, unsigned tipo, unsigned end, unsigned qtd, int tipoSubdiv, unsigned endSubdiv)
{
	Controlador *cp;
	unsigned k;
	int largura, bit0;
	int err = inicio(h, sub, no, ACESSO_FORCAR, &cp);
	if (err == COM_OK)
		err = faixaValida(tipo, end, qtd);
	if (err == COM_OK && tipo != TIPO_OCTETO)
		err = ERR_OP_TIPO;
	if (err != COM_OK)
		return fim(h, err);
	if (tipoSubdiv < 0) {
		for (k = 0; k < qtd; k++)
			forcarOcteto(cp, end + k, 0xFF, 0, 1);
		return fim(h, COM_OK);
	}
	bit0 = subdivisao(tipoSubdiv, endSubdiv, &largura);
	if (bit0 < 0 || bit0 + largura > 8)
		return fim(h, ERR_OP_INVALIDA);
	forcarOcteto(cp, end, ((1u << largura) - 1) << bit0, 0, 1);
	return fim(h, COM_OK);
}

/* count, then (address, mask, value) per forced octet */
int SiriusMonEstadoFor(int h, unsigned sub, unsigned no, unsigned char *val)
{
	Controlador *cp;
	int err = inicio(h, sub, no, ACESSO_MONITORAR, &cp);
	if (err == COM_OK) {
		val[0] = (unsigned char)cp->qtdForcados;
		memcpy(val + 1, cp->forcados, cp->qtdForcados * 3);
	}
	return fim(h, err);
}

/* ---------------------------------------------------------------- tables */

static int tabela(int h, unsigned sub, unsigned no, int qual, unsigned tab, unsigned pos, unsigned qtd, unsigned char *val, int forcar)
{
	Controlador *cp;
	int tam = qual == 0 ? 2 : 4;
	int err = inicio(h, sub, no, forcar ? ACESSO_FORCAR : ACESSO_MONITORAR, &cp);
	if (err == COM_OK && (tab >= QTD_TABELAS || qtd == 0 || pos >= QTD_POSICOES || qtd > QTD_POSICOES - pos))
		err = ERR_OP_INEXISTENTE;
	if (err == COM_OK) {
		unsigned char *p = cp->tabela[qual] + ((size_t)tab * QTD_POSICOES + pos) * tam;
		if (forcar)
			memcpy(p, val, qtd * tam);
		else
			memcpy(val, p, qtd * tam);
	}
	return fim(h, err);
}

int SiriusMonTab(int h, unsigned s, unsigned n, unsigned t, unsigned p, unsigned q, unsigned char *v, int a) { return tabela(h, s, n, 0, t, p, q, v, 0); }
int SiriusMonTabInt(int h, unsigned s, unsigned n, unsigned t, unsigned p, unsigned q, unsigned char *v, int a) { return tabela(h, s, n, 1, t, p, q, v, 0); }
int SiriusMonTabDec(int h, unsigned s, unsigned n, unsigned t, unsigned p, unsigned q, unsigned char *v, int a) { return tabela(h, s, n, 2, t, p, q, v, 0); }
int SiriusMonTabReal(int h, unsigned s, unsigned n, unsigned t, unsigned p, unsigned q, unsigned char *v, int a) { return tabela(h, s, n, 3, t, p, q, v, 0); }
int SiriusForTab(int h, unsigned s, unsigned n, unsigned t, unsigned p, unsigned q, unsigned char *v) { return tabela(h, s, n, 0, t, p, q, v, 1); }
int SiriusForTabInt(int h, unsigned s, unsigned n, unsigned t, unsigned p, unsigned q, unsigned char *v) { return tabela(h, s, n, 1, t, p, q, v, 1); }
int SiriusForTabDec(int h, unsigned s, unsigned n, unsigned t, unsigned p, unsigned q, unsigned char *v) { return tabela(h, s, n, 2, t, p, q, v, 1); }
int SiriusForTabReal(int h, unsigned s, unsigned n, unsigned t, unsigned p, unsigned q, unsigned char *v) { return tabela(h, s, n, 3, t, p, q, v, 1); }

/* ---------------------------------------------------------------- modules */

/* Module image checks as KCabecalhoModulo makes them: delimiter, type and number of the header,
   declared size, checksum (an Assembly module may leave it 0). */
static int consisteModulo(unsigned tipo, unsigned num, unsigned tam, const unsigned char *m)
{
	unsigned i;
	unsigned char soma = 0;
	if (tam < 16 || m[0] != 0x5A || (unsigned)((m[12] << 8) | m[13]) != tam)
		return ERR_MOD_TAMANHO;
	if (m[1] != tipo || m[2] != num)
		return ERR_MOD_ID_INVALIDO;
	for (i = 0; i < tam; i++)
		soma += m[i];
	if (soma != 0 && !(m[9] == 0 && m[10] == 8))
		return ERR_MOD_CHECKSUM;
	return COM_OK;
}

int SiriusTxModulo(int h, unsigned sub, unsigned no, unsigned tipo, unsigned num, unsigned tam, unsigned char *val)
{
	Controlador *cp;
	Modulo *m;
	int i, antigo;
	int err = inicio(h, sub, no, ACESSO_PROGRAMAR, &cp);
	if (err == COM_OK && tipo > 3)
		err = ERR_MOD_INV;
	if (err == COM_OK)
		err = consisteModulo(tipo, num, tam, val);
	if (err != COM_OK)
		return fim(h, err);
	m = acharModulo(cp, tipo, num);
	antigo = (m && m->ram) ? m->tamRam : 0;
	if (ramUsada(cp) + (int)tam > CAPACIDADE_RAM)
		return fim(h, ERR_MOD_RAM_CHEIA);
	if (m == NULL) {
		for (i = 0; i < MAX_MODULOS && cp->modulos[i].usado; i++)
			;
		if (i == MAX_MODULOS)
			return fim(h, ERR_MOD_TABELA_CHEIA);
		m = &cp->modulos[i];
		memset(m, 0, sizeof(*m));
		m->usado = 1; m->tipo = tipo; m->num = num;
	}
	free(m->ram);
	cp->lixoRam += antigo;
	m->ram = malloc(tam);
	memcpy(m->ram, val, tam);
	m->tamRam = (int)tam;
	return fim(h, COM_OK);
}

int SiriusRxModulo(int h, unsigned sub, unsigned no, unsigned tipo, unsigned num, unsigned *puTam, unsigned char *val)
{
	Controlador *cp;
	Modulo *m;
	int err = inicio(h, sub, no, ACESSO_LER_MOD, &cp);
	if (err != COM_OK)
		return fim(h, err);
	m = acharModulo(cp, tipo, num);
	if (m == NULL)
		return fim(h, ERR_MOD_INEXISTENTE);
	if (m->ram) {
		memcpy(val, m->ram, m->tamRam);
		*puTam = (unsigned)m->tamRam;
	} else {
		memcpy(val, m->flash, m->tamFlash);
		*puTam = (unsigned)m->tamFlash;
	}
	return fim(h, COM_OK);
}

/* count, then the numbers of the modules of that type */
int SiriusDirModulo(int h, unsigned sub, unsigned no, unsigned tipo, unsigned char *val)
{
	Controlador *cp;
	int i, n = 0;
	int err = inicio(h, sub, no, ACESSO_LER_MOD, &cp);
	if (err == COM_OK && tipo > 3)
		err = ERR_MOD_INV;
	if (err != COM_OK)
		return fim(h, err);
	for (i = 0; i < MAX_MODULOS; i++)
		if (cp->modulos[i].usado && cp->modulos[i].tipo == tipo)
			val[1 + n++] = (unsigned char)cp->modulos[i].num;
	val[0] = (unsigned char)n;
	return fim(h, COM_OK);
}

/* 40 bytes: the module header (bytes 0 to 15); with FLAG_CRC also byte 16 = where it is kept
   (bit 0 RAM, bit 1 flash) and bytes 17-18 = 16-bit sum of its bytes. */
int SiriusMonEstadoModulo(int h, unsigned sub, unsigned no, unsigned tipo, unsigned num, unsigned char *val)
{
	Controlador *cp;
	Modulo *m;
	const unsigned char *img;
	int i, tam, soma = 0;
	int err = inicio(h, sub, no, ACESSO_LER_MOD, &cp);
	if (err == COM_OK && (tipo & ~FLAG_CRC) > 3)
		err = ERR_MOD_INV;
	if (err != COM_OK)
		return fim(h, err);
	m = acharModulo(cp, tipo & ~FLAG_CRC, num);
	if (m == NULL)
		return fim(h, ERR_MOD_INEXISTENTE);
	img = m->ram ? m->ram : m->flash;
	tam = m->ram ? m->tamRam : m->tamFlash;
	memset(val, 0, 40);
	memcpy(val, img, 16);
	if (tipo & FLAG_CRC) {
		val[16] = (unsigned char)((m->ram ? 1 : 0) | (m->flash ? 2 : 0));
		for (i = 0; i < tam; i++)
			soma += img[i];
		poe16(val + 17, soma);
	}
	return fim(h, COM_OK);
}

/* 0x2D RAM -> flash, 0x22 flash -> RAM, 0x21 deletes the RAM copy; type 0xFF means every module. */
int SiriusGerenciaModulo(int h, unsigned sub, unsigned no, unsigned cmd, unsigned tipo, unsigned num)
{
	Controlador *cp;
	int i, achou = 0, tam;
	int err = inicio(h, sub, no, ACESSO_PROGRAMAR, &cp);
	if (err != COM_OK)
		return fim(h, err);
	if (cmd != 0x2D && cmd != 0x22 && cmd != 0x21)
		return fim(h, ERR_NOTIMPL);
	if (tipo != TIPO_TODOS && tipo > 3)
		return fim(h, ERR_MOD_INV);
	if (cmd == 0x22 && flashUsada(cp) == 0)
		return fim(h, ERR_MOD_FLASH_APAGADA);
	for (i = 0; i < MAX_MODULOS; i++) {
		Modulo *m = &cp->modulos[i];
		if (!m->usado || (tipo != TIPO_TODOS && (m->tipo != tipo || m->num != num)))
			continue;
		if (cmd == 0x2D && m->ram) {
			tam = m->tamRam;
			if (flashUsada(cp) - m->tamFlash + tam > CAPACIDADE_FLASH)
				return fim(h, ERR_MOD_FLASH_CHEIA);
			free(m->flash);
			m->flash = malloc(tam);
			memcpy(m->flash, m->ram, tam);
			m->tamFlash = tam;
			achou = 1;
		} else if (cmd == 0x22 && m->flash) {
			tam = m->tamFlash;
			if (ramUsada(cp) - m->tamRam + tam > CAPACIDADE_RAM)
				return fim(h, ERR_MOD_RAM_CHEIA);
			cp->lixoRam += m->tamRam;
			free(m->ram);
			m->ram = malloc(tam);
			memcpy(m->ram, m->flash, tam);
			m->tamRam = tam;
			achou = 1;
		} else if (cmd == 0x21 && m->ram) {
			cp->lixoRam += m->tamRam;
			free(m->ram);
			m->ram = NULL; m->tamRam = 0;
			if (!m->flash) m->usado = 0;
			achou = 1;
		}
	}
	return fim(h, achou || tipo == TIPO_TODOS ? COM_OK : ERR_MOD_INEXISTENTE);
}
